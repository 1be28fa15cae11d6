/*
 * Request/response pair for the PromotionCode controller's GetPromotionCampaignDetails action. The
 * request POSTs a GetPromotionCampaignDetailsRequestData body. The response deserializes the
 * AppResponse envelope and keeps its Data as the untyped base Response and its Header as the base
 * Header.
 */
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    public class GetPromotionCampaignDetailsRequest : WebAPIRequest
    {
        public GetPromotionCampaignDetailsRequest(RequestType requestType, GetPromotionCampaignDetailsRequestData requestData)
            : base(requestType, "PromotionCode", null, HttpMethod.Post, "GetPromotionCampaignDetails")
        {
            RequestObject = requestData;
        }
    }

    public class GetPromotionCampaignDetailsResponse : WebAPIResponse
    {
        public GetPromotionCampaignDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // No typed Response property is declared here, so callers cast the base Response to
            // GetPromotionCampaignDetailsResponseData themselves.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetPromotionCampaignDetailsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
