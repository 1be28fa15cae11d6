/*
 * Posts UpdateCreditCardRequestData to Card/UpdateCreditCard and unwraps the JSON reply into
 * UpdateCreditCardResponseData with its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Card
{
    /// <summary>
    /// Changes a registered card (its name, or makes it the default); answers the registered cards.
    /// </summary>
    public class UpdateCreditCardRequest : WebAPIRequest
    {
        /// <summary>
        /// The card to change and its new values travel only in the body. The path segment is null.
        /// </summary>
        public UpdateCreditCardRequest(RequestType requestType, UpdateCreditCardRequestData requestData)
            : base(requestType, "Card", null, HttpMethod.Post, "UpdateCreditCard")
        {
            this.RequestObject = requestData;
        }
    }

    public class UpdateCreditCardResponse : WebAPIResponse
    {
        public UpdateCreditCardResponse(string responseJson)
            : base(responseJson)
        {
            // The reply has its own type, distinct from the add and remove replies, though each
            // answers the registered cards.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<UpdateCreditCardResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
