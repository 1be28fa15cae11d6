/*
 * Asks for the host configuration by posting GetHostConfigurationRequestData to
 * "GetHostConfiguration" in the "AppSession" group, then unpacks the reply envelope into Header
 * and a GetHostConfigurationResponseData.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class GetHostConfigurationRequest : WebAPIRequest
    {
        public GetHostConfigurationRequest(RequestType requestType, GetHostConfigurationRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "GetHostConfiguration")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetHostConfigurationResponse : WebAPIResponse
    {
        public GetHostConfigurationResponse(string responseJson)
            : base(responseJson)
        {
            // Only the Data part becomes Response; the header is kept apart in Header.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetHostConfigurationResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
