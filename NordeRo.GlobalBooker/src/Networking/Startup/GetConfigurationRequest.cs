using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Startup
{
    /// <summary>
    /// Asks for the app configuration of the system group, sending the data stamps of the parts held.
    /// </summary>
    public class GetConfigurationRequest : WebAPIRequest
    {
        public GetConfigurationRequest(RequestType requestType, ConfigurationRequestData requestData)
            : base(requestType, "Startup", null, HttpMethod.Post, "GetConfiguration")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetConfigurationResponse : WebAPIResponse
    {
        public GetConfigurationResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ConfigurationResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
