using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Host
{
    /// <summary>
    /// Asks for the home system's host details: the home and roaming host addresses and the home boundary.
    /// </summary>
    public class GetHostDetailsRequest : WebAPIRequest
    {
        public GetHostDetailsRequest(RequestType requestType, HostRequestData requestData)
            : base(requestType, "Host", null, HttpMethod.Post, "GetHostDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetHostDetailsResponse : WebAPIResponse
    {
        public GetHostDetailsResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<HostResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
