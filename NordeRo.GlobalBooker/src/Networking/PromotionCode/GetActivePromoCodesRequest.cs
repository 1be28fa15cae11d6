/*
 * Request/response pair for the PromotionCode controller's GetActivePromoCodes action. The request
 * posts a DataStampedRequest, and the response unwraps the reply's AppResponse envelope into a
 * typed list of CustomerPromocode entries plus the envelope header.
 */
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using System.Collections.Generic;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    public class GetActivePromoCodesRequest : WebAPIRequest
    {
        public GetActivePromoCodesRequest(RequestType requestType, DataStampedRequest requestData)
            : base(requestType, "PromotionCode", null, HttpMethod.Post, "GetActivePromoCodes")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetActivePromoCodesResponse : WebAPIResponse
    {
        /// <summary>
        /// Hides the base Response with a typed view. The getter casts whatever base.Response
        /// holds, and the constructor sets that from the envelope's Data.
        /// </summary>
        public new DataStampedResponse<List<CustomerPromocode>> Response { get => (DataStampedResponse<List<CustomerPromocode>>)base.Response; private set => base.Response = value; }

        public GetActivePromoCodesResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<CustomerPromocode>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
