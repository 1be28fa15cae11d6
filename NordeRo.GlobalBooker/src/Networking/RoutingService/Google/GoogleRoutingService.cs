/*
 * Fetches directions between two coordinates from the Google Directions web service and hands the
 * raw JSON reply to a callback. GetDirections builds the query URL from the pickup and destination
 * coordinates and the configured client ID. It then passes the URL to Sign, which appends an
 * HMAC-SHA1 signature made with the configured private key, and issues a GET with a 15-second
 * timeout. The callback receives the body on a success status, and null on any other status or on
 * any exception, including one raised while signing.
 */
using System;
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace NordeRo.GlobalBooker.Networking.RoutingService.Google
{
    public class GoogleRoutingService : IRoutingService
    {
        /// <summary>
        /// Declared async void, so callers cannot await it and learn the outcome only through
        /// callbackAction.
        /// </summary>
        public async void GetDirections(GEOLocation pickup, GEOLocation destination, Action<String> callbackAction)
        {
            try
            {
                string apiUrl = GeocodeService.Google.API.GoogleWebService.BaseUrl + "/maps/api/directions/json?origin={0},{1}&destination={2},{3}&client={4}&sensor=true";
                // InvariantCulture keeps a decimal point in the coordinates, so a latitude of 52.5
                // is written as 52.5 rather than 52,5 under a comma-decimal culture.
                apiUrl = string.Format(System.Globalization.CultureInfo.InvariantCulture, apiUrl, pickup.Latitude, pickup.Longitude, destination.Latitude, destination.Longitude, GlobalBookerModel.Instance.AppConfiguration?.GoogleClientID);

                string signedUrl = Sign(apiUrl, GlobalBookerModel.Instance.AppConfiguration?.GooglePrivateKey);

                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                    client.Timeout = TimeSpan.FromSeconds(15);

                    HttpResponseMessage response = await client.GetAsync(signedUrl);
                    if (response?.IsSuccessStatusCode == true)
                    {
                        string contentString = await response.Content.ReadAsStringAsync();
                        callbackAction?.Invoke(contentString);
                    }
                    else
                    {
                        callbackAction?.Invoke(null);
                    }
                }
            }
            catch (Exception)
            {
                callbackAction?.Invoke(null);
            }
        }

        private string Sign(String url, String keyString)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();

            // converting key to bytes will throw an exception, need to replace '-' and '_' characters first.
            string usablePrivateKey = keyString.Replace("-", "+").Replace("_", "/");
            byte[] privateKeyBytes = Convert.FromBase64String(usablePrivateKey);

            Uri uri = new Uri(url);
            // Only the path and query are signed. The scheme and host are left out of the hash and
            // are reattached unchanged when the signed URL is rebuilt.
            byte[] encodedPathAndQueryBytes = encoding.GetBytes(uri.LocalPath + uri.Query);

            // compute the hash
            System.Security.Cryptography.HMACSHA1 algorithm = new System.Security.Cryptography.HMACSHA1(privateKeyBytes);

            byte[] hash = algorithm.ComputeHash(encodedPathAndQueryBytes);

            // convert the bytes to string and make url-safe by replacing '+' and '/' characters
            string signature = Convert.ToBase64String(hash).Replace("+", "-").Replace("/", "_");

            // Add the signature to the existing URI.
            String signedUrl = uri.GetLeftPart(UriPartial.Authority) + uri.LocalPath + uri.Query + "&signature=" + signature;
            return signedUrl;
        }
    }
}
