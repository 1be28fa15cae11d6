/*
 * Posts RemoveCreditCardRequestData to Card/RemoveCreditCard and unwraps the JSON reply into
 * RemoveCreditCardResponseData and the header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Card
{
    /// <summary>
    /// Removes a registered card; answers the cards that remain.
    /// </summary>
    public class RemoveCreditCardRequest : WebAPIRequest
    {
        /// <summary>
        /// Which card to remove is carried only in RequestObject, with no path segment.
        /// </summary>
        public RemoveCreditCardRequest(RequestType requestType, RemoveCreditCardRequestData requestData)
            : base(requestType, "Card", null, HttpMethod.Post, "RemoveCreditCard")
        {
            this.RequestObject = requestData;
        }
    }

    public class RemoveCreditCardResponse : WebAPIResponse
    {
        public RemoveCreditCardResponse(string responseJson)
            : base(responseJson)
        {
            // The remaining cards come back in this object, so no separate GetCreditCards call is
            // needed afterwards.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<RemoveCreditCardResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
