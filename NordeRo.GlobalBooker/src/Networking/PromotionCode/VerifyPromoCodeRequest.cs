/*
 * Request/response pair for the PromotionCode controller's VerifyPromoCode action. The request
 * posts VerifyPromoCodeRequestData. The response parses the JSON into
 * AppResponse<VerifyPromoCodeResponseData> and stores the Data in the base Response and the Header
 * in the base Header.
 */
using NordeRo.GlobalBooker.RequestData;
using System.Net.Http;
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;

namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    public class VerifyPromoCodeRequest : WebAPIRequest
    {
        public VerifyPromoCodeRequest(RequestType requestType, VerifyPromoCodeRequestData requestData)
            : base(requestType, "PromotionCode", null, HttpMethod.Post, "VerifyPromoCode")
        {
            RequestObject = requestData;
        }
    }

    public class VerifyPromoCodeResponse : WebAPIResponse
    {
        public VerifyPromoCodeResponse(string responseJson)
            : base(responseJson)
        {
            // This runs after the base constructor has already received the same JSON text.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<VerifyPromoCodeResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
