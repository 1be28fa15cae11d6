/*
 * Posts RemarksRequestData to "GetRemarks" in the "AppSession" group. The reply is read as
 * AppResponse<RemarksResponseData> and split into Header and Response.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class GetRemarksRequest : WebAPIRequest
    {
        public GetRemarksRequest(RequestType requestType, RemarksRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "GetRemarks")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetRemarksResponse : WebAPIResponse
    {
        public GetRemarksResponse(string responseJson)
            : base(responseJson)
        {
            // A reply that is not valid JSON makes Newtonsoft throw here, so no Response is set.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<RemarksResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
