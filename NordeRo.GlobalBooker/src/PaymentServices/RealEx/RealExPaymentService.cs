/*
 * Implements the IPaymentGateway card operations against Realex stored-card services using the
 * gateway URL, merchant group ID and password given at construction, plus customer names from the
 * GlobalBookerModel singleton. Each operation builds a request, calls ConstructDoc, then
 * SubmitTransaction, and reports the outcome through a callback. AddCard first tries to edit a
 * payer under a freshly generated reference and creates a new payer when that fails. It then
 * stores the card under that reference and hands the reference to its callback. RemoveCard sends
 * its token as the payer reference.
 */
using System;
using Android.App;
using Android.Widget;
using NordeRo.GlobalBooker.Models;
using Android.OS;
using NordeRo.GlobalBooker.Interfaces;
using RealexPayments.RealAuth;
using NordeRo.GlobalBooker.PaymentServices.RealEx;
using Javax.Crypto;



namespace NordeRo.GlobalBooker.PaymentServices.RealEx
{
	public class RealExPaymentService : IPaymentGateway
	{
		public RealExPaymentService (string url, string password, string merchantGroupID, bool gatewayCardEnabled,string gatewayCardName, int getwayCardMaxLength)
		{
			_url = url?.Clone() as string; 
			_password = password?.Clone() as string;
			_merchantGroupID = merchantGroupID?.Clone() as string;
			GatewayCardEnabled = gatewayCardEnabled;
			GatewayCardName = gatewayCardName?.Clone() as string;
			GatewayCardMaxLength = getwayCardMaxLength;
		}

		public bool GatewayCardEnabled { get; set; }

		public string GatewayCardName { get; set; }

		public int GatewayCardMaxLength { get; set; }
		
		private readonly string  _url;
		private readonly string  _password;
		private readonly string  _merchantGroupID;
		

		/// <summary>
		/// cardDetails is bound dynamically, so its members are resolved at runtime. A missing
		/// member throws inside the try block below, and the callback then receives null.
		/// </summary>
		public void AddCard(object cardDetails, object addressDetails, Action<string> callbackAction, bool isGatewayCard)
		{
            dynamic card = cardDetails;
			var payerReference = RandomPayerRef();

			var model = GlobalBookerModel.Instance;
			//Edit Payer Request
			var edit = new EditPayerRequest (_url) {FirstName = model.Customer?.FirstName?.Clone() as string,
													LastName = model.Customer?.LastName?.Clone() as string, 
													MerchantID = _merchantGroupID, 
													PayerRef = payerReference, 
													NormalPassword = _password};
			edit.ConstructDoc();
			var editResponse = edit.SubmitTransaction<EditPayerResponse>();

			// A non-zero ResultCode, or a null response (the null-conditional gives null, which is
			// not equal to 0), leads to creating a new payer with the same reference.
			if (editResponse?.ResultCode != 0)
			{
				//New Payer Request
				var newPayer = new NewPayerRequest (_url) {FirstName = model.Customer?.FirstName?.Clone() as string, 
											LastName = model.Customer?.LastName?.Clone() as string, 
											MerchantID = _merchantGroupID, 
											NormalPassword = _password, 
											PayerRef = payerReference};
				newPayer.ConstructDoc();
				//Submit Transaction
				newPayer.SubmitTransaction<NewPayerResponse>();
			}
			// The callback receives the payer reference only when the card response has ResultCode
			// 0; a null response or any exception gives null.
			try {
				//Add New Card
				var request = new NewCardRequest (_url) {FirstName = model.Customer?.FirstName?.Clone() as string,
														LastName = model.Customer?.LastName?.Clone() as string, 
														MerchantID = _merchantGroupID, 
														NormalPassword = _password, 
														PayerRef = payerReference};
				
				// The expiry is the month followed by the year with no separator; for example,
				// month "07" and year "25" give "0725". Values are joined as given, so any leading
				// zero must already be present.
				request.Card = new CreditCard {CardNumber = card.CardNumber, 
											   ExpiryDate = string.Format("{0}{1}", card.ExpriryMonth, card.ExpiryYear), 
											   CardholderName = card.CardholderName, 
											   CardType = card.CardType};
				
				request.ConstructDoc();
				
				var response = request.SubmitTransaction<NewCardResponse>();

				//Callback
				callbackAction?.Invoke(response != null && response.ResultCode == 0 ? payerReference : null);
			} catch (Exception) {
				callbackAction?.Invoke (null);
			}	
		}

		public void CheckCard(string token,PaymentGatewaySettings gatewaySettings, Action<bool, bool> callbackAction)
		{
			// Reports (true, false) without sending any request.
			callbackAction?.Invoke (true, false);
		}

		public void RemoveCard(string token, Action<bool> callbackAction)
		{
			var model = GlobalBookerModel.Instance;
			//Delete Request
			var req = new DeleteCardRequest (_url) {FirstName = model.Customer?.FirstName?.Clone() as string,
													LastName = model.Customer?.LastName?.Clone() as string, 
													MerchantID = _merchantGroupID, 
													NormalPassword = _password,
													 PayerRef = token
													 };
			req.ConstructDoc();
			var response = req.SubmitTransaction<DeleteCardResponse>();

			// A null response, returned by SubmitTransaction on a web error, reports false just
			// like a non-zero result code.
			callbackAction?.Invoke(response?.ResultCode == 0);

		}
		
		private string RandomPayerRef()
		{
			// Joins the customer's CreditCardCustomerID, an underscore and a number from 1000 to
			// 9998 (Next excludes its upper bound), giving for example "482_5731". A null customer
			// leaves the prefix empty, giving "_5731".
			var PayerReference = string.Format("{0}_{1}", GlobalBookerModel.Instance.Customer?.CreditCardCustomerID, new Random().Next(1000, 9999));
			return PayerReference;
		}
	}
}
