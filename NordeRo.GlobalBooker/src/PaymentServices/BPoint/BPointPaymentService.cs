/*
 * Adds, checks and removes stored card tokens through the BPoint gateway's asynchronous SOAP
 * client. Each public operation saves its callback in a field and then starts an async call with
 * the stored user name, password and merchant number. The completion handlers, subscribed once in
 * the constructor, turn the gateway's response code into the callback's arguments. Results never
 * return directly; callers must wait for their callback.
 */
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.BPointGateway;
using System;

namespace NordeRo.GlobalBooker.PaymentServices.BPoint
{
    public class BPointPaymentService : IPaymentGateway
    {
        readonly Service _gatewayService;
        private readonly string _userName;
        private readonly string _password;
        private readonly string _merchantNumber;

        /// <summary>
        /// Only one pending callback is kept per operation; a second call before the first
        /// completes replaces it, and both completions invoke the newer callback.
        /// </summary>
        private Action<string> _addCardCallbackAction;
        private Action<Boolean, Boolean> _checkCardCallbackAction;
        private Action<Boolean> _deleteCardCallbackAction;

        /// <summary>
        /// The completion handlers are attached here once, so every later async call on this client
        /// reports back through the matching handler below.
        /// </summary>
        public BPointPaymentService(string url, string userName, string password, string merchantNumber)
        {
            _userName = userName?.Clone() as string;
            _password = password?.Clone() as string;
            _merchantNumber = merchantNumber?.Clone() as string;

            _gatewayService = new Service { Url = url?.Clone() as string };
            // Gateway card support starts off disabled, unnamed and with a zero maximum length
            // until a caller sets these properties.
            GatewayCardEnabled = false;
            GatewayCardName = null;
            GatewayCardMaxLength = 0;
            _gatewayService.AddTokenCompleted += OnAddTokenCompleted;
            _gatewayService.SearchTokensCompleted += OnSearchTokensCompleted;
            _gatewayService.DeleteTokenCompleted += OnDeleteTokenCompleted;
        }

        public bool GatewayCardEnabled { get; set; }
        public string GatewayCardName { get; set; }
        public int GatewayCardMaxLength { get; set; }

        public void AddCard(object cardDetails, object addressDetails, Action<string> callbackAction, bool isGatewayCard)
        {
            // The callback is stored before the request starts, because OnAddTokenCompleted reads
            // it from this field rather than from the call.
            _addCardCallbackAction = callbackAction;
            // Read through dynamic, so a missing CardNumber, ExpriryMonth or ExpiryYear member
            // fails only at run time.
            dynamic gatewayCard = cardDetails;

            // The expiry is the month and year joined with nothing between them, so "07" and "25"
            // give "0725", while an integer month 7 gives "725".
            var option = new TokenRequest
            {
                CardNumber = gatewayCard.CardNumber,
                CRN1 = GlobalBookerModel.Instance.Customer.CreditCardCustomerID?.Clone() as string,
                ExpiryDate = string.Format("{0}{1}", gatewayCard.ExpriryMonth, gatewayCard.ExpiryYear)
            };
            // Returns at once; the new token or null reaches the callback later through
            // OnAddTokenCompleted.
            _gatewayService.AddTokenAsync(_userName, _password, _merchantNumber, option);

        }

        public void CheckCard(string token, PaymentGatewaySettings gatewaySettings, Action<bool, bool> callbackAction)
        {
            _checkCardCallbackAction = callbackAction;
            // A null token is sent as a search with a null Token value.
            _gatewayService.SearchTokensAsync(_userName, _password, _merchantNumber, new TokenSearch { Token = token?.Clone() as string });
        }

        public void RemoveCard(string token, Action<bool> callbackAction)
        {
            _deleteCardCallbackAction = callbackAction;
            _gatewayService.DeleteTokenAsync(_userName, _password, _merchantNumber, token);
        }

        private void OnAddTokenCompleted(object sender, AddTokenCompletedEventArgs args)
        {
            // Success needs both a SUCCESS code and a non-blank token; anything else reports null
            // to the callback.
            if (args?.response?.ResponseCode == ResponseCode.SUCCESS &&
                !string.IsNullOrWhiteSpace(args?.Result?.Token))
            {
                _addCardCallbackAction?.Invoke(args.Result.Token);
                return;
            }
            _addCardCallbackAction?.Invoke(null);
        }

        private void OnSearchTokensCompleted(object sender, SearchTokensCompletedEventArgs args)
        {
            // The second argument is always true whatever the reply is.
            _checkCardCallbackAction?.Invoke(args?.response?.ResponseCode == ResponseCode.SUCCESS, true);
        }

        private void OnDeleteTokenCompleted(object sender, DeleteTokenCompletedEventArgs args)
        {
            // Unlike the other handlers, this one reads the code from Result; a null args or
            // Result, or any code but SUCCESS, reports false.
            _deleteCardCallbackAction?.Invoke(args?.Result?.ResponseCode == ResponseCode.SUCCESS);
        }
    }
}
