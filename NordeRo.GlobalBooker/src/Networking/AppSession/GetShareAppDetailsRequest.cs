/*
 * Posts ShareAppSettingsRequestData to "GetShareAppDetails" in the "AppSession" group. The reply's
 * data is read straight into the Models type ShareAppSettings, which is why that namespace is
 * imported.
 */
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class GetShareAppDetailsRequest : WebAPIRequest
    {
        public GetShareAppDetailsRequest(RequestType requestType, ShareAppSettingsRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "GetShareAppDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetShareAppDetailsResponse : WebAPIResponse
    {
        public GetShareAppDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // The envelope's type argument is ShareAppSettings, so Response holds that model and
            // not a separate response data class.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ShareAppSettings>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
