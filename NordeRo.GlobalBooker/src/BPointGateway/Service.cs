/*
 * Wraps three BPoint token operations (add, search, delete) behind event-based asynchronous
 * methods. Each public method escapes its arguments into an operation-specific XML fragment and
 * hands it to Call. Call wraps the fragment in the envelope with the credentials, posts it on a
 * thread-pool task through one shared HttpClient, and passes either the parsed reply or the caught
 * exception to a lambda that builds the event arguments. ReadResponse and Value turn the reply
 * into the plain Response and TokenResponse objects, which are null when the call failed.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NordeRo.GlobalBooker.BPointGateway
{
    /// <summary>
    /// Client of the BPoint token web service: posts a SOAP 1.1 request to Url and raises the
    /// operation's Completed event with the parsed reply, on the caller's synchronization context.
    /// Reply elements are read by local name (ResponseCode, ResponseMessage, Token).
    /// </summary>
    public class Service
    {
        /// <summary>
        /// Used both as the operation element's xmlns and as the prefix of the SOAPAction header.
        /// </summary>
        private const string Namespace = "urn:Eve_1_4_4";
        /// <summary>
        /// Shared by every Service instance; a request that takes longer than 45 seconds fails and
        /// reaches the handler as the error.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(45) };

        /// <summary>
        /// Read only when the request is built inside the try block, so a missing or malformed
        /// address reaches the handler as the error instead of throwing to the caller.
        /// </summary>
        public string Url { get; set; }

        public event EventHandler<AddTokenCompletedEventArgs> AddTokenCompleted;
        public event EventHandler<SearchTokensCompletedEventArgs> SearchTokensCompleted;
        public event EventHandler<DeleteTokenCompletedEventArgs> DeleteTokenCompleted;

        /// <summary>
        /// A null tokenRequest still sends the request, with all three fields empty; Result is null
        /// whenever no reply was parsed.
        /// </summary>
        public void AddTokenAsync(string username, string password, string merchantNumber, TokenRequest tokenRequest)
        {
            Call("AddToken", username, password, merchantNumber,
                $"<tokenRequest><CRN1>{Escape(tokenRequest?.CRN1)}</CRN1><CardNumber>{Escape(tokenRequest?.CardNumber)}</CardNumber><ExpiryDate>{Escape(tokenRequest?.ExpiryDate)}</ExpiryDate></tokenRequest>",
                (reply, error) => AddTokenCompleted?.Invoke(this, new AddTokenCompletedEventArgs(error)
                {
                    response = ReadResponse(reply),
                    Result = reply == null ? null : new TokenResponse { Token = Value(reply, "Token") }
                }));
        }

        /// <summary>
        /// Only the response code and message are read back; the reply's other content is not
        /// parsed.
        /// </summary>
        public void SearchTokensAsync(string username, string password, string merchantNumber, TokenSearch tokenSearch)
        {
            Call("SearchTokens", username, password, merchantNumber,
                $"<tokenSearch><Token>{Escape(tokenSearch?.Token)}</Token></tokenSearch>",
                (reply, error) => SearchTokensCompleted?.Invoke(this, new SearchTokensCompletedEventArgs(error) { response = ReadResponse(reply) }));
        }

        /// <summary>
        /// Unlike the other two operations, the code and message arrive in Result rather than in
        /// response.
        /// </summary>
        public void DeleteTokenAsync(string username, string password, string merchantNumber, string token)
        {
            Call("DeleteToken", username, password, merchantNumber,
                $"<token>{Escape(token)}</token>",
                (reply, error) => DeleteTokenCompleted?.Invoke(this, new DeleteTokenCompletedEventArgs(error) { Result = ReadResponse(reply) }));
        }

        private void Call(string operation, string username, string password, string merchantNumber, string body, Action<XDocument, Exception> completed)
        {
            // Credentials and merchant number are escaped here, but body is inserted as given, so
            // callers must escape its values themselves, as the three public methods do.
            string envelope =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                $"<{operation} xmlns=\"{Namespace}\"><username>{Escape(username)}</username><password>{Escape(password)}</password>" +
                $"<merchantNumber>{Escape(merchantNumber)}</merchantNumber>{body}</{operation}>" +
                "</soap:Body></soap:Envelope>";
            // Captured before Task.Run, because on the pool thread Current is usually null; the
            // captured context is how events get back to, for example, the UI thread.
            var context = SynchronizationContext.Current;

            Task.Run(async () =>
            {
                XDocument reply = null;
                Exception error = null;
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, Url)
                    {
                        Content = new StringContent(envelope, Encoding.UTF8, "text/xml")
                    };
                    // The header value is quoted, for example "urn:Eve_1_4_4/AddToken" for
                    // AddToken.
                    request.Headers.Add("SOAPAction", $"\"{Namespace}/{operation}\"");
                    using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                    {
                        // A non-success status throws, so a SOAP fault returned with HTTP 500
                        // reaches the handler as an error with a null reply, and its fault text is
                        // not parsed.
                        response.EnsureSuccessStatusCode();
                        // A body that is not well-formed XML throws here and is reported the same
                        // way.
                        reply = XDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    }
                }
                catch (Exception exc)
                {
                    // Every failure, including the timeout, ends up here; after this point exactly
                    // one of reply and error is set.
                    error = exc;
                }

                // Post is asynchronous, so the handler runs later on the captured context; with no
                // context it runs on the pool thread.
                if (context != null)
                    context.Post(_ => completed(reply, error), null);
                else
                    completed(reply, error);
            });
        }

        /// <summary>
        /// Null becomes empty, and &lt;, &gt;, &amp;, " and ' become entities, so no value can
        /// change the envelope's structure.
        /// </summary>
        private static string Escape(string text) => SecurityElement.Escape(text ?? string.Empty);

        /// <summary>
        /// Takes the first element anywhere in the reply whose local name matches, ignoring its
        /// namespace; gives null when the reply is null or no element matches.
        /// </summary>
        private static string Value(XDocument reply, string name) =>
            reply?.Descendants().FirstOrDefault(element => element.Name.LocalName == name)?.Value;

        /// <summary>
        /// The code is parsed case-insensitively: "Success" gives SUCCESS, while a missing code or
        /// a name other than the two members gives ERROR.
        /// </summary>
        private static Response ReadResponse(XDocument reply)
        {
            if (reply == null)
                return null;
            return new Response
            {
                ResponseCode = Enum.TryParse(Value(reply, "ResponseCode"), true, out ResponseCode code) ? code : ResponseCode.ERROR,
                ResponseMessage = Value(reply, "ResponseMessage")
            };
        }
    }

    public enum ResponseCode
    {
        SUCCESS,
        ERROR
    }

    public class Response
    {
        public ResponseCode ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
    }

    public class TokenRequest
    {
        public string CRN1 { get; set; }
        public string CardNumber { get; set; }
        /// <summary>MMYY</summary>
        public string ExpiryDate { get; set; }
    }

    public class TokenSearch
    {
        public string Token { get; set; }
    }

    public class TokenResponse
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// Cancelled is false and UserState is null; Error carries the failure. response and Result are
    /// plain properties, so they are read without the base class's error check and are null after a
    /// failure.
    /// </summary>
    public class AddTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public AddTokenCompletedEventArgs(Exception error) : base(error, false, null) { }

        public Response response { get; set; }
        public TokenResponse Result { get; set; }
    }

    public class SearchTokensCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public SearchTokensCompletedEventArgs(Exception error) : base(error, false, null) { }

        public Response response { get; set; }
    }

    public class DeleteTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public DeleteTokenCompletedEventArgs(Exception error) : base(error, false, null) { }

        public Response Result { get; set; }
    }
}
