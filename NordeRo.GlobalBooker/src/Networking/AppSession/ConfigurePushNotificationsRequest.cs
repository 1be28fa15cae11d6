/*
 * Posts ConfigurePushNotificationsRequestData to "ConfigurePushNotifications" in the "AppSession"
 * group. The reply's data is read as a general MessageResponse rather than as a response type made
 * for this call.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class ConfigurePushNotificationsRequest : WebAPIRequest
    {
        public ConfigurePushNotificationsRequest(RequestType requestType, ConfigurePushNotificationsRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "ConfigurePushNotifications")
        {
            this.RequestObject = requestData;
        }
    }

    public class ConfigurePushNotificationsResponse : WebAPIResponse
    {
        public ConfigurePushNotificationsResponse(string responseJson)
            : base(responseJson)
        {
            // Response ends up holding the MessageResponse found in the envelope's Data field,
            // next to its Header.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<MessageResponse>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
