/*
 * Sends GET requests to the Google Maps web services and deserializes the JSON replies. BuildUrl
 * and LatLng assemble the query URLs the request classes produce, and GetAsync or Get fetches them
 * through one shared HttpClient.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API
{
    /// <summary>
    /// GET requests to the Google Maps web services. The base address is the setting
    /// GOOGLE_MAPS_API_URL when set, else Google's own.
    /// </summary>
    public static class GoogleWebService
    {
        /// <summary>
        /// One client serves all calls, async and blocking alike, and each request gives up after
        /// 20 seconds.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        /// <summary>
        /// Read on each call, so a changed setting applies to the next URL; the trailing slash is
        /// trimmed so no double slash appears before /maps.
        /// </summary>
        public static string BaseUrl =>
            (Environment.GetEnvironmentVariable("GOOGLE_MAPS_API_URL") ?? "https://maps.googleapis.com").TrimEnd('/');

        /// <summary>"/maps/api/{service}/json?" followed by the non-empty parameters, URL-escaped.</summary>
        public static string BuildUrl(string service, params (string Name, string Value)[] parameters)
        {
            var url = new StringBuilder($"{BaseUrl}/maps/api/{service}/json?");
            foreach (var (name, value) in parameters)
            {
                // Null means the parameter is left out entirely.
                if (value == null)
                    continue;
                // Only parameters after the first get an ampersand.
                if (url[url.Length - 1] != '?')
                    url.Append('&');
                url.Append(name);
                // An empty value writes the bare name, as for strictbounds.
                if (value.Length > 0)
                    url.Append('=').Append(Uri.EscapeDataString(value));
            }
            return url.ToString();
        }

        /// <summary>
        /// The invariant culture keeps a dot as the decimal mark, so the comma only separates
        /// latitude from longitude.
        /// </summary>
        public static string LatLng(double latitude, double longitude) =>
            string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);

        public static async Task<T> GetAsync<T>(string url)
        {
            // A non-success status code throws HttpRequestException; ConfigureAwait(false) lets
            // the JSON be parsed off the caller's context.
            string json = await Client.GetStringAsync(url).ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T Get<T>(string url)
        {
            using (var response = Client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
            {
                // The blocking variant throws on a non-success status code before reading the
                // body.
                response.EnsureSuccessStatusCode();
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
