/*
 * Registers and validates saved payment cards with a remote gateway. Each public method builds a
 * request document, submits it to the configured URL and reports the outcome through a callback.
 * AddCard fills a create request with the last known location and with customer details from the
 * shared GlobalBookerModel singleton. It adds encrypted card fields and optional address fields,
 * then reads status and card fields from the XML reply. CheckCard sends a validate request for a
 * token and reports whether the reply's code is success. Callbacks are invoked directly inside
 * each method, so they run before it returns.
 */
using System;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Utils.Encryption;

namespace NordeRo.GlobalBooker.PaymentServices.LORRIRIA
{
    public class LORRIRIAPaymentService : IPaymentGateway
    {
        readonly string _merchantNumber;
        private IEncryptionLogic _encryptionLogic;
		/// <summary>
		/// Stored per call and overwritten by the next call of the same method; each is read only
		/// inside the call that set it.
		/// </summary>
		private Action<string> _addCardCallbackAction;
        private Action<bool, bool> _checkCardCallbackAction;
        private string _url = null;

        public LORRIRIAPaymentService(string url, string merchantNumber, bool gatewayCardEnabled, string gatewayCardName, int getwayCardMaxLength)
        {
            // String.Clone returns the same instance, so these copies share the caller's
            // reference. Unlike the other strings, url is cloned without ?., so a null url throws
            // here.
            _merchantNumber = merchantNumber?.Clone() as string;
            _url = url.Clone() as string;
            GatewayCardEnabled = gatewayCardEnabled;
            GatewayCardName = gatewayCardName?.Clone() as string;
            GatewayCardMaxLength = getwayCardMaxLength;
            // Built with the model's KeyVersion minus one, while each request's Encryption block
            // sends the unadjusted value; for example, KeyVersion 3 gives logic built with 2 and
            // requests tagged 3.
            _encryptionLogic = new AES256EncryptionLogic(GlobalBookerModel.Instance.KeyVersion - 1);
        }

        public bool GatewayCardEnabled { get; set; }
        public string GatewayCardName { get; set; }
        public int GatewayCardMaxLength { get; set; }

		public void AddCard(Object cardDetails, object addressDetails, Action<string> callbackAction, bool isGatewayCard = false)
		{
			_addCardCallbackAction = callbackAction;

			dynamic json = cardDetails; //Method parameter should always be an object so that Models are not reliant in Xamarin components
			// LastLocation and Customer are dereferenced without null checks, so both must be set
			// before AddCard is called.
			CreateRCCIRequest doc = new CreateRCCIRequest(new GPSLocation()
			{
				Latitude = (decimal)GlobalBookerModel.Instance.LastLocation.Latitude,
				Longitude = (decimal)GlobalBookerModel.Instance.LastLocation.Longitude,
				HorizontalAccuracyMetres = (decimal)GlobalBookerModel.Instance.LastLocation.Accuracy
			})
			{
				MGID = new MGID { Value = _merchantNumber?.Clone() as string },
				CustomerDetails = new MTICCCustomerDetails
				{
					CustomerID = new CustomerId { Value = GlobalBookerModel.Instance.Customer.CreditCardCustomerID?.Clone() as string },
					FirstName = GlobalBookerModel.Instance.Customer.FirstName?.Clone() as string,
					SurName = GlobalBookerModel.Instance.Customer.LastName?.Clone() as string,
					ContactEmail = GlobalBookerModel.Instance.Customer.Email?.Clone() as string,
					ContactPhone = GlobalBookerModel.Instance.Customer.ContactNumber?.Clone() as string
				}
			};

			doc.Encryption = new Encryption
            {
                Method = 2,
                Token = _encryptionLogic.Encrypt("ENCRYPTION_TOKEN_PLACEHOLDER"),
                KeyVersion = GlobalBookerModel.Instance.KeyVersion
            };

			// Members are resolved at runtime, so cardDetails must expose CardNumber, ExpriryMonth
			// (spelled this way), ExpiryYear, CardholderName and, unless isGatewayCard is true,
			// CVV. A missing member throws. CVV2 is sent as null for gateway cards.
			doc.FullCreditCardDetails = new FullCreditCardDetails
			{
				PAN = _encryptionLogic.Encrypt(json.CardNumber),
                ExpiryMonth = _encryptionLogic.Encrypt(json.ExpriryMonth),
                ExpiryYear = _encryptionLogic.Encrypt(json.ExpiryYear),
                NameOnCard = _encryptionLogic.Encrypt(json.CardholderName),
                CVV2 = isGatewayCard ? null : _encryptionLogic.Encrypt(json.CVV)
			};

			if (addressDetails != null)
			{
				// Any non-null addressDetails must be an AVSAddressDetails, or the cast throws.
				AVSAddressDetails addModel = (AVSAddressDetails)addressDetails;
				// Blank or whitespace-only fields are sent as null rather than encrypted.
				doc.AVSDetails = new AVSDetails()
				{
						Unit           = string.IsNullOrWhiteSpace(addModel.Unit)           ? null : _encryptionLogic.Encrypt(addModel.Unit),
						Number         = string.IsNullOrWhiteSpace(addModel.Number)         ? null : _encryptionLogic.Encrypt(addModel.Number),
						Street         = string.IsNullOrWhiteSpace(addModel.Street)         ? null : _encryptionLogic.Encrypt(addModel.Street),
					AddressLine1       = string.IsNullOrWhiteSpace(addModel.AddressLine1)   ? null : _encryptionLogic.Encrypt(addModel.AddressLine1),
					AddressLine2       = string.IsNullOrWhiteSpace(addModel.AddressLine2)   ? null : _encryptionLogic.Encrypt(addModel.AddressLine2),
						Suburb         = string.IsNullOrWhiteSpace(addModel.Suburb)         ? null : _encryptionLogic.Encrypt(addModel.Suburb),
						State          = string.IsNullOrWhiteSpace(addModel.State)          ? null : _encryptionLogic.Encrypt(addModel.State),
						PostCode       = string.IsNullOrWhiteSpace(addModel.PostCode)       ? null : _encryptionLogic.Encrypt(addModel.PostCode),
						Country        = string.IsNullOrWhiteSpace(addModel.Country)        ? null : _encryptionLogic.Encrypt(addModel.Country)
				};
			}

            doc.ConstructDoc();

			// A null response skips parsing and reports null to the callback.
			LORRIRIAPaymentServiceResponse response = (LORRIRIAPaymentServiceResponse)doc.SubmitRequest(_url);

			if (response != null)
			{
				// Only a Code of "success" counts as success, after trimming and ignoring case, so
				// " Success " counts too. The indexer yields null when no Code element exists, so
				// InnerText throws here, while the description fields use ?. and become null.
				RcciResult result = new RcciResult()
				{
					ResultStatus = response.ResponseDoc.GetElementsByTagName("Code")[0].InnerText.Trim().ToLower().Equals("success") ? RcciResult.ResultCode.Success : RcciResult.ResultCode.InternalError,
					StatusDescription = response.ResponseDoc.GetElementsByTagName("StatusDescription")[0]?.InnerText,
					ErrorDescription = response.ResponseDoc.GetElementsByTagName("ErrorDescription")[0]?.InnerText
				};

				if (result.ResultStatus == RcciResult.ResultCode.Success)
				{
					result.CardType = response.ResponseDoc.GetElementsByTagName("CardType")[0]?.InnerText;
					result.TruncatedPAN = response.ResponseDoc.GetElementsByTagName("TruncatedPAN")[0]?.InnerText;
					result.ExpiryMonth = response.ResponseDoc.GetElementsByTagName("ExpiryMonth")[0]?.InnerText;
					result.ExpiryYear = response.ResponseDoc.GetElementsByTagName("ExpiryYear")[0]?.InnerText;
					// Takes the first element named Value in document order. The callback receives
					// it and may get null if the reply has none.
					result.RegisteredCreditCardId = response.ResponseDoc.GetElementsByTagName("Value")[0]?.InnerText;
					result.MaskedCardNumber = result.TruncatedPAN;
					_addCardCallbackAction?.Invoke(result.RegisteredCreditCardId);
				}
				else
				{
					_addCardCallbackAction?.Invoke(null);
				}
			}
			else
			{
				_addCardCallbackAction?.Invoke(null);
			}
        }

        public void CheckCard(string token, PaymentGatewaySettings gatewaySettings, Action<bool, bool> callbackAction)
        {
            _checkCardCallbackAction = callbackAction;

			ValidateRCCIRequest doc = new ValidateRCCIRequest(new GPSLocation()
			{
				Latitude = (decimal)GlobalBookerModel.Instance.LastLocation.Latitude,
				Longitude = (decimal)GlobalBookerModel.Instance.LastLocation.Longitude,
				HorizontalAccuracyMetres = (decimal)GlobalBookerModel.Instance.LastLocation.Accuracy
			})
			{
				CustomerId = new CustomerId { Value = GlobalBookerModel.Instance.Customer?.CreditCardCustomerID?.Clone() as string },
				RCCI = new RCCI { Value = token?.Clone() as string }
			};
            doc.ConstructDoc();

			LORRIRIAPaymentServiceResponse response = (LORRIRIAPaymentServiceResponse)doc.SubmitRequest(_url);

            // The null-conditional chain short-circuits through the indexer, so a null response,
            // null document or missing Code all give false; comparing with true turns the nullable
            // result into a bool.
            bool valid = response?.ResponseDoc?.GetElementsByTagName("Code")[0]?.InnerText?.Trim()?.ToLower()?.Equals("success") == true;
			// The second argument is always true here, whatever the outcome.
			_checkCardCallbackAction?.Invoke(valid, true);
		}

        /// <summary>
        /// No request is made and token is not used.
        /// </summary>
        public void RemoveCard(string token, Action<bool> callbackAction)
		{
			//Intentionally blank because Gateway Card API doesn't support deletions.
            //Card is just forgotten locally to allow users to use a new card.

			callbackAction?.Invoke(true);
		}
    }
}
