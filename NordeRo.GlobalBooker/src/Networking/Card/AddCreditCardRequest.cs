/*
 * Posts AddCreditCardRequestData to Card/AddCreditCard and unwraps the reply into
 * AddRegisteredCreditCardResponseData with its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Card
{
    /// <summary>
    /// Registers a card the payment gateway has tokenised; answers the registered cards.
    /// </summary>
    public class AddCreditCardRequest : WebAPIRequest
    {
        /// <summary>
        /// Leaves the path segment null, so the card details travel only in the body. The host
        /// comes from requestType.
        /// </summary>
        public AddCreditCardRequest(RequestType requestType, AddCreditCardRequestData requestData)
            : base(requestType, "Card", null, HttpMethod.Post, "AddCreditCard")
        {
            this.RequestObject = requestData;
        }
    }

    public class AddCreditCardResponse : WebAPIResponse
    {
        public AddCreditCardResponse(string responseJson)
            : base(responseJson)
        {
            // The reply type is named AddRegisteredCreditCardResponseData, not after the request
            // type, so look for it under that name when changing the reply shape.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<AddRegisteredCreditCardResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
