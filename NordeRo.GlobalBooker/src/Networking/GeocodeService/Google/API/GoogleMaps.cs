/*
 * Entry point for reverse geocoding: QueryAsync turns the request into a URL, then fetches and
 * deserializes the reply through GoogleWebService.
 */
using System.Threading.Tasks;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Common;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Request;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API
{
    /// <summary>Google Maps geocoding web service.</summary>
    public static class GoogleMaps
    {
        public static class LocationGeocode
        {
            /// <summary>
            /// A null request, or one without a Location, throws at once, before any task is
            /// returned.
            /// </summary>
            public static Task<GeocodeResponse> QueryAsync(LocationGeocodeRequest request) =>
                GoogleWebService.GetAsync<GeocodeResponse>(request.GetUrl());
        }
    }
}
