/*
 * Sends JSON requests to the booking web services and hands each response to callbacks. Nine
 * lazily built shared clients cover the host and service URLs for home and roaming, with and
 * without the image flag, plus a default URL; all URLs are read from GlobalBookerModel.Instance
 * with a trailing slash forced on. A caller picks an instance and calls SendRequest with a
 * relative path. The overload picked by the success callback's type decides whether the body
 * arrives as a string or as bytes. Timeout lives on the shared client, so each call may reset it
 * before sending, and the value then stays for later calls.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http.Headers;

using NordeRo.GlobalBooker.Models;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace NordeRo.GlobalBooker.Networking.GlobalBookerWebAPI {
    /// <summary>
    /// Derives from HttpClient so each shared instance keeps its own headers and Timeout. The
    /// constructor is private, so instances come only from the static properties.
    /// </summary>
    public class GlobalBookerWebAPIClient : HttpClient {
        /// <summary>
        /// Lazy defers reading the model's URL until first access, and with Lazy's default
        /// thread-safe mode each factory runs at most once. A URL changed later in
        /// GlobalBookerModel therefore does not reach an instance already built. The trailing slash
        /// lets a relative path be appended: a base of a/b becomes a/b/, and relativeURL c then
        /// yields a/b/c.
        /// </summary>
        private static readonly Lazy<GlobalBookerWebAPIClient> LazyHostHomeInstanceWithoutImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.HostHomeURL.EndsWith("/") ? GlobalBookerModel.Instance.HostHomeURL : $"{GlobalBookerModel.Instance.HostHomeURL}/", false));

        private static readonly Lazy<GlobalBookerWebAPIClient> LazyHostHomeInstanceWithImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.HostHomeURL.EndsWith("/") ? GlobalBookerModel.Instance.HostHomeURL : $"{GlobalBookerModel.Instance.HostHomeURL}/", true));
        private static readonly Lazy<GlobalBookerWebAPIClient> LazyServiceHomeInstanceWithoutImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.ServiceHomeURL.EndsWith("/") ? GlobalBookerModel.Instance.ServiceHomeURL : $"{GlobalBookerModel.Instance.ServiceHomeURL}/", false));

        private static readonly Lazy<GlobalBookerWebAPIClient> LazyServiceHomeInstanceWithImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.ServiceHomeURL.EndsWith("/") ? GlobalBookerModel.Instance.ServiceHomeURL : $"{GlobalBookerModel.Instance.ServiceHomeURL}/", true));

        private static readonly Lazy<GlobalBookerWebAPIClient> LazyHostRoamingInstanceWithoutImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.HostRoamingURL.EndsWith("/") ? GlobalBookerModel.Instance.HostRoamingURL : $"{GlobalBookerModel.Instance.HostRoamingURL}/", false));
        private static readonly Lazy<GlobalBookerWebAPIClient> LazyHostRoamingInstanceWithImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.HostRoamingURL.EndsWith("/") ? GlobalBookerModel.Instance.HostRoamingURL : $"{GlobalBookerModel.Instance.HostRoamingURL}/", true));
        private static readonly Lazy<GlobalBookerWebAPIClient> LazyServiceRoamingInstanceWithoutImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.ServiceRoamingURL.EndsWith("/") ? GlobalBookerModel.Instance.ServiceRoamingURL : $"{GlobalBookerModel.Instance.ServiceRoamingURL}/", false));
        private static readonly Lazy<GlobalBookerWebAPIClient> LazyServiceRoamingInstanceWithImage = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.ServiceRoamingURL.EndsWith("/") ? GlobalBookerModel.Instance.ServiceRoamingURL : $"{GlobalBookerModel.Instance.ServiceRoamingURL}/", true));

        /// <summary>
        /// The default client is built only without the image flag.
        /// </summary>
        private static readonly Lazy<GlobalBookerWebAPIClient> LazyDefaultInstance = new Lazy<GlobalBookerWebAPIClient>(() => new GlobalBookerWebAPIClient(
            GlobalBookerModel.Instance.DefaultURL.EndsWith("/") ? GlobalBookerModel.Instance.DefaultURL : $"{GlobalBookerModel.Instance.DefaultURL}/", false));

        /// <summary>
        /// The first read creates the client, and every later read returns that same object to all
        /// callers.
        /// </summary>
        public static GlobalBookerWebAPIClient HostHomeInstanceWithoutImage => LazyHostHomeInstanceWithoutImage.Value;

        public static GlobalBookerWebAPIClient HostHomeInstanceWithImage => LazyHostHomeInstanceWithImage.Value;

        public static GlobalBookerWebAPIClient ServiceHomeInstanceWithoutImage => LazyServiceHomeInstanceWithoutImage.Value;

        public static GlobalBookerWebAPIClient ServiceHomeInstanceWithImage => LazyServiceHomeInstanceWithImage.Value;

        public static GlobalBookerWebAPIClient HostRoamingInstanceWithoutImage => LazyHostRoamingInstanceWithoutImage.Value;

        public static GlobalBookerWebAPIClient HostRoamingInstanceWithImage => LazyHostRoamingInstanceWithImage.Value;

        public static GlobalBookerWebAPIClient ServiceRoamingInstanceWithoutImage => LazyServiceRoamingInstanceWithoutImage.Value;

        public static GlobalBookerWebAPIClient ServiceRoamingInstanceWithImage => LazyServiceRoamingInstanceWithImage.Value;

        public static GlobalBookerWebAPIClient DefaultInstance => LazyDefaultInstance.Value;

        /// <summary>
        /// Always ends in a slash, and SendRequest puts it in front of every relative URL.
        /// </summary>
        private string _baseURL;

        /// <summary>
        /// Set from the constructor flag; the WithImage and WithoutImage instances of one URL
        /// differ only here.
        /// </summary>
        private bool _isImageResponse;

        /// <summary>
        /// ServicePointManager is static, so the callback set here applies to the whole process and
        /// is assigned again each time an instance is built.
        /// </summary>
        private GlobalBookerWebAPIClient(string baseURL, bool isImageResponse) : base() {
            // Accept only certificates that pass standard validation
            ServicePointManager.ServerCertificateValidationCallback = (a, b, c, e) => e == SslPolicyErrors.None;
            _baseURL = baseURL;
            // 20 seconds is also the value both SendRequest overloads fall back to when no timeOut
            // is passed.
            Timeout = new TimeSpan(0, 0, 0, 20);

            _isImageResponse = isImageResponse;

            // Add an Accept header for JSON format.
            DefaultRequestHeaders.Accept.Clear();
            // Every instance asks for JSON, including those built with the image flag.
            DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Text variant. Callers must pass a typed onSuccessAction, or a null cast to one of the
        /// two Action types; with it left out, both overloads fit and the compiler cannot choose.
        /// Exceptions from the send are not caught here, including the TaskCanceledException that
        /// HttpClient raises when Timeout elapses, so they reach the awaiting caller instead of
        /// onErrorAction.
        /// </summary>
        public async Task SendRequest(string relativeURL, HttpMethod method, object parameters, Action<string> onSuccessAction = null, Action<bool> onErrorAction = null, TimeSpan? timeOut = null) {
            // A client that has sent once refuses a new Timeout, so it is set only when it differs.
            if(timeOut.HasValue) {
                if(Timeout != timeOut.Value)
                    Timeout = timeOut.Value;
            } else {
                if(!(Timeout.Seconds == 20))
                    Timeout = new TimeSpan(0, 0, 0, 20);
            }

            // No BaseAddress is set, so this string is the whole request URI. A relativeURL that
            // starts with a slash gives a double slash after the trailing one.
            string fullURL = $"{_baseURL}{relativeURL}";

            // Null properties are left out of the body, and dates are written in UTC in the
            // Microsoft date format.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.None,
                DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                FloatParseHandling = FloatParseHandling.Double,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                DateParseHandling = DateParseHandling.DateTime
            };

            // A null parameters object serializes to the JSON literal null. The body is built for
            // every method, but only POST and PUT send it.
            StringContent content = new StringContent(JsonConvert.SerializeObject(parameters, jsonSerializerSettings), Encoding.UTF8, "application/json");

            HttpResponseMessage responseMessage = null;

            // Any method other than POST, PUT or GET sends nothing and leaves responseMessage
            // null, so it ends in onErrorAction with false.
            if(method == HttpMethod.Post)
                responseMessage = await PostAsync(fullURL, content);
            else if(method == HttpMethod.Put)
                responseMessage = await PutAsync(fullURL, content);
            else if(method == HttpMethod.Get)
                responseMessage = await GetAsync(fullURL);

            // Only status 200 counts as success. Any other code, 201 and 204 included, goes to
            // onErrorAction.
            if(responseMessage?.StatusCode == System.Net.HttpStatusCode.OK) {
                // A 200 response with no Content runs neither callback.
                if(responseMessage.Content != null) {
                    string response = await responseMessage.Content.ReadAsStringAsync();

                    onSuccessAction?.Invoke(response);
                }
            } else {
                // The flag is true only for 408 Request Timeout or 504 Gateway Timeout, so callers
                // can tell a timeout from other failures.
                onErrorAction?.Invoke(responseMessage?.StatusCode == System.Net.HttpStatusCode.RequestTimeout || responseMessage?.StatusCode == System.Net.HttpStatusCode.GatewayTimeout);
            }
        }

        /// <summary>
        /// Byte-array variant, chosen by the type of onSuccessAction. Timeout becomes the one given,
        /// 20 seconds when none is; it is set only when it differs, as a client that has sent once
        /// refuses a new Timeout.
        /// </summary>
        public async Task SendRequest(string relativeURL, HttpMethod method, object parameters, Action<byte[]> onSuccessAction = null, Action<bool> onErrorAction = null, TimeSpan? timeOut = null) {
            if (Timeout != (timeOut ?? new TimeSpan(0, 0, 0, 20)))
                Timeout = timeOut ?? new TimeSpan(0, 0, 0, 20);

            string fullURL = $"{_baseURL}{relativeURL}";

            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.None,
                DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                FloatParseHandling = FloatParseHandling.Double,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                DateParseHandling = DateParseHandling.DateTime
            };

            StringContent content = new StringContent(JsonConvert.SerializeObject(parameters, jsonSerializerSettings), Encoding.UTF8, "application/json");

            HttpResponseMessage responseMessage = null;

            if(method == HttpMethod.Post)
                responseMessage = await PostAsync(fullURL, content);
            else if(method == HttpMethod.Put)
                responseMessage = await PutAsync(fullURL, content);
            else if(method == HttpMethod.Get)
                responseMessage = await GetAsync(fullURL);

            // Same rule as the text variant: only a 200 response with Content reaches
            // onSuccessAction.
            if(responseMessage?.StatusCode == System.Net.HttpStatusCode.OK) {
                if(responseMessage.Content != null) {
                    // The body is passed on as read, with no decoding to text.
                    byte[] response = await responseMessage.Content.ReadAsByteArrayAsync();

                    onSuccessAction?.Invoke(response);
                }
            } else {
                onErrorAction?.Invoke(responseMessage?.StatusCode == System.Net.HttpStatusCode.RequestTimeout || responseMessage?.StatusCode == System.Net.HttpStatusCode.GatewayTimeout);
            }
        }
    }
}
