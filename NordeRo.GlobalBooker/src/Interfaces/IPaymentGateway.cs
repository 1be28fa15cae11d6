using System;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// A card payment gateway (LORRIRIA, BPoint, Realex): registers a card and answers its token.
    /// </summary>
    public interface IPaymentGateway
    {
        bool GatewayCardEnabled { get; set; }
        string GatewayCardName { get; set; }
        int GatewayCardMaxLength { get; set; }

        /// <summary>The callback gets the card token, or null when the gateway refused the card.</summary>
        void AddCard(object cardDetails, object addressDetails, Action<string> callbackAction, bool isGatewayCard = false);

        /// <summary>The callback gets whether the token is valid and whether the check ran.</summary>
        void CheckCard(string token, PaymentGatewaySettings gatewaySettings, Action<bool, bool> callbackAction);

        void RemoveCard(string token, Action<bool> callbackAction);
    }
}
