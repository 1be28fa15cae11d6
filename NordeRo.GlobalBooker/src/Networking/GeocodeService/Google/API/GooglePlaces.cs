/*
 * Entry points for the two Places calls: AutoComplete gives suggestions for typed text, and
 * Details gives the full address for a chosen suggestion's place id. Both build the URL from the
 * request and hand it to GoogleWebService.GetAsync.
 */
using System.Threading.Tasks;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.AutoComplete.Request;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.AutoComplete.Response;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Request;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Response;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API
{
    /// <summary>Google Places web services: autocomplete and place details.</summary>
    public static class GooglePlaces
    {
        public static class AutoComplete
        {
            /// <summary>
            /// Errors from building the URL throw from this call itself; HTTP and JSON errors
            /// surface through the returned task.
            /// </summary>
            public static Task<PlacesAutoCompleteResponse> QueryAsync(PlacesAutoCompleteRequest request) =>
                GoogleWebService.GetAsync<PlacesAutoCompleteResponse>(request.GetUrl());
        }

        public static class Details
        {
            public static Task<PlacesDetailsResponse> QueryAsync(PlacesDetailsRequest request) =>
                GoogleWebService.GetAsync<PlacesDetailsResponse>(request.GetUrl());
        }
    }
}
