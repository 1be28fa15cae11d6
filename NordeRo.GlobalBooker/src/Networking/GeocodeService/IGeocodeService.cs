using System;
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Networking.GeocodeService
{
    /// <summary>
    /// Address lookup used by the map and address screens; implemented by the Google and the
    /// LORRIRIA services, chosen by GlobalBookerModel.HomeGeocodeService/RoamingGeocodeService.
    /// </summary>
    public interface IGeocodeService
    {
        bool IsHome { get; set; }

        /// <summary>Address at a position, or null.</summary>
        void ReverseGeocode(GEOLocation location, Action<Address> callbackAction);

        /// <summary>Search suggestions for typed text.</summary>
        void RetrievePlace(string searchText, LocationType locationType, Action<List<object>> callbackAction);

        /// <summary>Full address, with its position, of a suggestion.</summary>
        void RetrievePlaceDetail(string placeID, Action<Address> callbackAction);
    }
}
