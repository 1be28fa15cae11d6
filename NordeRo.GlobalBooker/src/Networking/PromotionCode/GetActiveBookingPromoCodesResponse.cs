/*
 * Builds a data-stamped POST to the PromotionCode controller's GetActiveBookingPromoCodes action
 * and parses its reply. The request keeps the stamped payload as RequestObject, while the response
 * constructor deserializes the JSON envelope once, then exposes its Data as a typed Response and
 * its Header.
 */
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    /// <summary>
    /// Posts to the GetActiveBookingPromoCodes action, which is separate from GetActivePromoCodes.
    /// </summary>
    public class GetActiveBookingPromoCodesRequest : WebAPIRequest
    {
        public GetActiveBookingPromoCodesRequest(RequestType requestType, DataStampedRequest requestData)
            : base(requestType, "PromotionCode", null, HttpMethod.Post, "GetActiveBookingPromoCodes")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetActiveBookingPromoCodesResponse : WebAPIResponse
    {
        /// <summary>
        /// Hides the base property with a typed view. The getter casts base.Response, so it throws
        /// if anything else was stored there.
        /// </summary>
        public new GetActiveBookingPromoCodesResponseData Response { get => (GetActiveBookingPromoCodesResponseData)base.Response; private set => base.Response = value; }

        public GetActiveBookingPromoCodesResponse(string responseJson)
            : base(responseJson)
        {
            // The payload type is GetActiveBookingPromoCodesResponseData, not a stamped list as in
            // GetActivePromoCodes.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetActiveBookingPromoCodesResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
