using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Fleet
{
    /// <summary>
    /// Asks whether a position is serviced and for the free cars near it, optionally of one fleet and car type.
    /// </summary>
    public class GetNearbyVehiclesRequest : WebAPIRequest
    {
        public GetNearbyVehiclesRequest(RequestType requestType, GetNearbyVehiclesRequestData requestData)
            : base(requestType, "Fleet", null, HttpMethod.Post, "GetNearbyVehicles")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetNearbyVehiclesResponse : WebAPIResponse
    {
        public GetNearbyVehiclesResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetNearbyVehiclesResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
