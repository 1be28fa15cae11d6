/*
 * Base for typed API responses: the result, error text and messages are all read from Header,
 * which the base constructors, like Response, leave unset for subclasses to fill.
 */
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.ResponseData;

namespace NordeRo.GlobalBooker.Networking
{
	public class WebAPIResponse
	{
		public bool Success => Result == WebAPIResultCode.Success;

		/// <summary>
		/// Without a Header the result is code 1.
		/// </summary>
		public WebAPIResultCode Result => (WebAPIResultCode)(Header?.ErrorCode ?? 1);

		public string ResultText => string.Empty;

		public string ErrorMessage => Header == null ? string.Empty : Header?.ErrorText;

		public string[] Messages => Header?.Messages;

		public object Response { get; protected set; }

		public ResponseHeader Header { get; protected set; }

		public WebAPIResponse(string responseJson)
		{
		}

		public WebAPIResponse(byte[] responseBytes)
		{
		}
	}
}
