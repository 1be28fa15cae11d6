using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Card
{
    /// <summary>
    /// Asks for the customer's registered cards on the home or roaming host; nothing is sent in Data.
    /// </summary>
    public class GetCreditCardsRequest : WebAPIRequest
    {
        public GetCreditCardsRequest(RequestType requestType)
            : base(requestType, "Card", null, HttpMethod.Post, "GetCreditCards")
        {
        }
    }

    public class GetCreditCardsResponse : WebAPIResponse
    {
        public GetCreditCardsResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetCreditCardsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
