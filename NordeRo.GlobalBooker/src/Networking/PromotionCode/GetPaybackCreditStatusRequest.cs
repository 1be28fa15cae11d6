/*
 * Request/response pair for the PromotionCode controller's GetPaybackCreditStatus action. The
 * request sends a DataStampedRequest by HTTP POST. The response deserializes the reply envelope
 * and exposes its Data as a DataStampedResponse carrying a string, alongside the envelope header.
 */
using System;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;


namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    public class GetPaybackCreditStatusRequest : WebAPIRequest
    {
        public GetPaybackCreditStatusRequest(RequestType requestType, DataStampedRequest requestData)
            : base(requestType, "PromotionCode", null, HttpMethod.Post, "GetPaybackCreditStatus")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetPaybackCreditStatusResponse : WebAPIResponse
    {
        /// <summary>
        /// Typed shadow of base.Response backed by the same storage, so reading it returns the Data
        /// stored by the constructor.
        /// </summary>
        public new DataStampedResponse<String> Response { get => (DataStampedResponse<String>)base.Response; private set => base.Response = value; }

        public GetPaybackCreditStatusResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<String>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
