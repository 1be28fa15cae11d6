using NordeRo.GlobalBooker.Networking;

namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// The delegate of WebAPIRequest: consulted before a request is sent, before it is retried and
    /// before a reply reaches OnSuccess, and told when a request needs a login or fails.
    /// </summary>
    public interface IWebAPIRequest
    {
        bool OnCheckCanProcessRequest(WebAPIRequest request);

        bool OnCheckCanRetryRequest(WebAPIRequest request);

        bool OnCanProcessResponse(WebAPIResponse response, WebAPIRequest request);

        bool OnCanProcessLogin(WebAPIRequest request);

        void OnFailWithError(WebAPIRequest request);
    }
}
