/*
 * Request and reply for the service-provider list: the request is sent as POST with the given
 * data, and the reply JSON is read as AppResponse of GetServiceProviderDetailsResponseData.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.ServiceProvider
{
    /// <summary>
    /// Asks for the service providers (name and contact number) of the home or roaming host.
    /// </summary>
    public class GetServiceProviderDetailsRequest : WebAPIRequest
    {
        /// <summary>
        /// requestType picks the home or roaming server the call goes to.
        /// </summary>
        public GetServiceProviderDetailsRequest(RequestType requestType, DataStampedRequest requestData)
            : base(requestType, "ServiceProvider", null, HttpMethod.Post, "GetServiceProviderDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetServiceProviderDetailsResponse : WebAPIResponse
    {
        public GetServiceProviderDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // The base constructor has already received the same JSON; Data and Header are copied
            // into the base's Response and Header.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetServiceProviderDetailsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
