/*
 * Geocoding adapter that meets IGeocodeService by passing reverse lookups, text searches and
 * place-detail lookups to the shared GlobalBookerModel instance, then relaying each asynchronous
 * result to the caller's callback. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.LORRIRIA
{
    public class LORRIRIAGeocodeAddressService : IGeocodeService
    {
        public bool IsHome { get ; set ; }

        public void ReverseGeocode(GEOLocation location, Action<Address> callbackAction)
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            // The address arrives through the model's callback, not as a return value; a null
            // callbackAction is tolerated, and the result is then dropped.
            model.GetLORRIRIAAddressForGeoLocation(location, (Address address) =>
            {
                callbackAction?.Invoke(address);
            });
        }

        public void RetrievePlace(string searchText, LocationType locationType, Action<List<object>> callbackAction)
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            model.RetrieveAddress(searchText, locationType, (List<Address> list) => 
            {
                // The typed addresses are copied into a List<object> because this method's
                // callback takes an untyped list.
                callbackAction?.Invoke(new List<object>(list));
            });
        }

        public void RetrievePlaceDetail(string placeID, Action<Address> callbackAction)
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            model.GetGeoLocationForLORRIRIAPlaceId(placeID, (Address address) => 
            {
                callbackAction?.Invoke(address);
            });
        }
    }
}
