/*
 * Describes one call to the booking web API and drives it through sending, response decoding and
 * retry. The constructor fixes the relative path and checks the base URL configured for the
 * RequestType. Execute asks the optional Delegate for permission, wraps RequestObject with a fresh
 * RequestHeader, and hands the body to the shared client chosen by RequestType and
 * IsImageResponse. The client's callbacks build a typed response by reflection. Each failure path
 * either calls Execute again, counted in RetryCount, or ends in OnFailed.
 */
using System;
using System.Dynamic;
using System.Net.Http;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking.GlobalBookerWebAPI;

namespace NordeRo.GlobalBooker.Networking
{
	public class WebAPIRequest
	{
		/// <summary>
		/// Stays null when the matching URL in GlobalBookerModel is blank, and Execute treats that
		/// as not ready to send; the value is only checked, never joined to the path.
		/// </summary>
		private string _baseURL;
		private string _relativePath;
		private HttpMethod _requestMethod;

		public GlobalBookerModel Delegate { get; set; }

		public RequestType RequestType { get; }

		public Action<WebAPIRequest> OnFailed { get; set; }

		public Action<WebAPIRequest, WebAPIResponse> OnSuccess { get; set; }

		public int ExecutionCount { get; private set; }

		public int RetryCount { get; private set; }

		public bool SendWhenLoggedOut { get; set; }

		public bool CanRetry { get; set; }

		public object RequestObject { get; set; }

		public bool IsImageResponse { get; set; }

		public DateTime ExecutionTime { get; set; }

		public TimeSpan? TimeOut { get; set; }

		public Guid RequestID { get; }

		public enum Priority
		{
			Low
		}

		internal WebAPIRequest(RequestType requestType, string controller, string id, HttpMethod requestMethod, string methodName)
		{
			GlobalBookerModel globalBookerModel = GlobalBookerModel.Instance;
			// The path has the form SystemGroup/api/controller[/id]/methodName: with SystemGroup
			// "g", controller "Bookings" and methodName "Get", id "42" gives
			// "g/api/Bookings/42/Get" and a blank id gives "g/api/Bookings/Get".
			_relativePath = string.IsNullOrWhiteSpace(id) ? globalBookerModel.SystemGroup + "/api/" + controller + "/" + methodName : (globalBookerModel.SystemGroup + "/api/" + controller + "/" + id + "/" + methodName);
			_requestMethod = requestMethod;
			RequestType = requestType;
			ExecutionCount = 0;
			RetryCount = 0;
			CanRetry = true;
			TimeOut = null;
			// RequestID is set once here, so retries through Execute keep the same value.
			RequestID = Guid.NewGuid();
			switch (requestType)
			{
			case RequestType.Default:
				if (!string.IsNullOrWhiteSpace(globalBookerModel.DefaultURL))
				{
					// A slash is appended only when missing, so a URL given with or without a
					// trailing slash ends with exactly one.
					_baseURL = (globalBookerModel.DefaultURL.EndsWith("/") ? globalBookerModel.DefaultURL : (globalBookerModel.DefaultURL + "/"));
				}
				break;
			// LocalDirect and Roaming reach the same home and roaming hosts as HostHome and
			// HostRoaming, which later poll, cancel and rate the bookings they create.
			case RequestType.HostHome:
			case RequestType.LocalDirect:
				if (!string.IsNullOrWhiteSpace(globalBookerModel.HostHomeURL))
				{
					_baseURL = (globalBookerModel.HostHomeURL.EndsWith("/") ? globalBookerModel.HostHomeURL : (globalBookerModel.HostHomeURL + "/"));
				}
				break;
			case RequestType.HostRoaming:
			case RequestType.Roaming:
				if (!string.IsNullOrWhiteSpace(globalBookerModel.HostRoamingURL))
				{
					_baseURL = (globalBookerModel.HostRoamingURL.EndsWith("/") ? globalBookerModel.HostRoamingURL : (globalBookerModel.HostRoamingURL + "/"));
				}
				break;
			case RequestType.ServiceHome:
				if (!string.IsNullOrWhiteSpace(globalBookerModel.ServiceHomeURL))
				{
					_baseURL = (globalBookerModel.ServiceHomeURL.EndsWith("/") ? globalBookerModel.ServiceHomeURL : (globalBookerModel.ServiceHomeURL + "/"));
				}
				break;
			case RequestType.ServiceRoaming:
				if (!string.IsNullOrWhiteSpace(globalBookerModel.ServiceRoamingURL))
				{
					_baseURL = (globalBookerModel.ServiceRoamingURL.EndsWith("/") ? globalBookerModel.ServiceRoamingURL : (globalBookerModel.ServiceRoamingURL + "/"));
				}
				break;
			default:
				// Any RequestType without a case here throws, so a new enum member needs a case in
				// this switch and in both switches in Execute.
				throw new ArgumentOutOfRangeException("requestType", requestType, null);
			}
		}

		public void Execute(bool setExecutionTime = true)
		{
			if (!string.IsNullOrWhiteSpace(_baseURL))
			{
				// The delegate can veto a send; then nothing is counted and no callback fires.
				if (Delegate != null && !Delegate.OnCheckCanProcessRequest(this))
				{
					return;
				}
				ExecutionCount++;
				// The body always carries a new RequestHeader under Header, and adds RequestObject
				// under Data only when it is set.
				dynamic expandoObject = new ExpandoObject();
				expandoObject.Header = new RequestHeader();
				if (RequestObject != null)
				{
					expandoObject.Data = RequestObject;
				}
				GlobalBookerWebAPIClient globalBookerWebAPIClient = null;
				if (IsImageResponse)
				{
					// Image requests go to the WithImage clients and are decoded from bytes;
					// Default uses DefaultInstance in both branches.
					switch (RequestType)
					{
					case RequestType.Default:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.DefaultInstance;
						break;
					case RequestType.HostHome:
					case RequestType.LocalDirect:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.HostHomeInstanceWithImage;
						break;
					case RequestType.HostRoaming:
					case RequestType.Roaming:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.HostRoamingInstanceWithImage;
						break;
					case RequestType.ServiceHome:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.ServiceHomeInstanceWithImage;
						break;
					case RequestType.ServiceRoaming:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.ServiceRoamingInstanceWithImage;
						break;
					default:
						throw new ArgumentOutOfRangeException();
					}
					// Retries pass false, so ExecutionTime keeps the time of the first attempt.
					if (setExecutionTime)
					{
						ExecutionTime = DateTime.UtcNow;
					}
					globalBookerWebAPIClient?.SendRequest(_relativePath, _requestMethod, (object)expandoObject, OnSuccessImageAction, OnErrorAction, TimeOut);
				}
				else
				{
					switch (RequestType)
					{
					case RequestType.Default:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.DefaultInstance;
						break;
					case RequestType.HostHome:
					case RequestType.LocalDirect:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.HostHomeInstanceWithoutImage;
						break;
					case RequestType.HostRoaming:
					case RequestType.Roaming:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.HostRoamingInstanceWithoutImage;
						break;
					case RequestType.ServiceHome:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.ServiceHomeInstanceWithoutImage;
						break;
					case RequestType.ServiceRoaming:
						globalBookerWebAPIClient = GlobalBookerWebAPIClient.ServiceRoamingInstanceWithoutImage;
						break;
					default:
						throw new ArgumentOutOfRangeException();
					}
					if (setExecutionTime)
					{
						ExecutionTime = DateTime.UtcNow;
					}
					globalBookerWebAPIClient?.SendRequest(_relativePath, _requestMethod, (object)expandoObject, OnSuccessAction, OnErrorAction, TimeOut);
				}
				return;
			}
			// With no base URL, only CanRetry and the delegate's OnCheckCanRetryRequest decide
			// between calling Execute again and ending in OnFailed.
			bool flag2 = CanRetry;
			if (flag2 && Delegate != null)
			{
				flag2 = Delegate.OnCheckCanRetryRequest(this);
			}
			if (flag2)
			{
				RetryCount++;
				Execute(setExecutionTime: false);
			}
			else
			{
				OnFailed?.Invoke(this);
			}
		}

		/// <summary>
		/// Only reports the request as failed through OnFailed; it does not touch the client or any
		/// send already under way.
		/// </summary>
		public void Cancel()
		{
			OnFailed?.Invoke(this);
		}

		private void OnSuccessAction(string response)
		{
			// The response type is found by name: a request class "X.BookingRequest" maps to
			// "X.BookingResponse", which must have a constructor taking the JSON string. If either
			// is missing, neither OnSuccess nor OnFailed is called.
			if (Type.GetType(ResponseClassName()) != null && Type.GetType(ResponseClassName()).GetConstructor(new Type[1]
			{
				typeof(string)
			}) != null)
			{
				WebAPIResponse webAPIResponse = (WebAPIResponse)Type.GetType(ResponseClassName()).GetConstructor(new Type[1]
				{
					typeof(string)
				})?.Invoke(new object[1]
				{
					response
				});
				if (webAPIResponse != null)
				{
					bool flag = true;
					if (Delegate != null)
					{
						// The delegate may inspect the parsed response and suppress OnSuccess, in
						// which case no callback fires.
						flag = Delegate.OnCanProcessResponse(webAPIResponse, this);
					}
					if (flag)
					{
						OnSuccess?.Invoke(this, webAPIResponse);
					}
					return;
				}
				bool flag2 = CanRetry;
				if (flag2 && Delegate != null)
				{
					flag2 = Delegate.OnCheckCanRetryRequest(this);
				}
				if (flag2)
				{
					RetryCount++;
					Execute(setExecutionTime: false);
				}
				else
				{
					OnFailed?.Invoke(this);
				}
			}
		}

		private void OnSuccessImageAction(byte[] response)
		{
			if (Type.GetType(ResponseClassName()) != null && Type.GetType(ResponseClassName()).GetConstructor(new Type[1]
			{
				typeof(byte[])
			}) != null)
			{
				WebAPIResponse webAPIResponse = (WebAPIResponse)Type.GetType(ResponseClassName()).GetConstructor(new Type[1]
				{
					typeof(byte[])
				})?.Invoke(new object[1]
				{
					response
				});
				if (webAPIResponse != null)
				{
					// Unlike the text path, byte responses skip the delegate's
					// OnCanProcessResponse check.
					OnSuccess?.Invoke(this, webAPIResponse);
					return;
				}
				bool flag = CanRetry;
				if (flag && Delegate != null)
				{
					flag = Delegate.OnCheckCanRetryRequest(this);
				}
				if (flag)
				{
					RetryCount++;
					Execute(setExecutionTime: false);
				}
				else
				{
					OnFailed?.Invoke(this);
				}
			}
		}

		private void OnErrorAction(bool timeOut)
		{
			// Only a timeout can lead to a retry; any other error goes straight to OnFailed.
			bool flag = timeOut && CanRetry;
			if (flag && Delegate != null)
			{
				flag = Delegate.OnCheckCanRetryRequest(this);
			}
			if (flag)
			{
				RetryCount++;
				Execute(setExecutionTime: false);
			}
			else
			{
				OnFailed?.Invoke(this);
			}
		}

		private string ResponseClassName()
		{
			string text = GetType().FullName;
			if (text != null)
			{
				// Replace changes every "Request" in the full name, namespace included.
				return text.Replace("Request", "Response");
			}
			return text;
		}
	}
}
