/*
 * Posts GetPlaceByIDRequestData to General/GetPlaceByID and unwraps the JSON reply into
 * GetPlaceByIDResponseData with its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.General
{
    /// <summary>
    /// Place identifiers belong to the home system, so this always goes to the home host.
    /// </summary>
    public class GetPlaceByIDRequest : WebAPIRequest
    {
        /// <summary>
        /// Takes no RequestType parameter, so callers cannot send this to another host. The base
        /// receives RequestType.HostHome directly.
        /// </summary>
        public GetPlaceByIDRequest(GetPlaceByIDRequestData requestData)
            : base(RequestType.HostHome, "General", null, HttpMethod.Post, "GetPlaceByID")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetPlaceByIDResponse : WebAPIResponse
    {
        public GetPlaceByIDResponse(string responseJson)
            : base(responseJson)
        {
            // Only Data and Header are kept from the envelope.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetPlaceByIDResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
