/*
 * Passes fused location provider callbacks on to two delegates: one gets availability changes, the
 * other gets the first location of each result.
 */
namespace NordeRo.GlobalBooker.LocationProvider
{
    using System;
    using System.Linq;
    using Android.Gms.Location;
    using Android.Locations;

    public class FusedLocationProviderCallback : LocationCallback
    {
        private readonly Action<bool> _locationAvailabiltyAction;
        private readonly Action<Location> _locationUpdateAction;
        public FusedLocationProviderCallback(Action<bool> locationAvailabiltyAction, Action<Location> locationUpdateAction)
        {
            _locationAvailabiltyAction = locationAvailabiltyAction;
            _locationUpdateAction = locationUpdateAction;
        }
        public override void OnLocationAvailability(LocationAvailability locationAvailability)
        {
            // Either delegate may be null, and a null delegate is skipped.
            _locationAvailabiltyAction?.Invoke(locationAvailability.IsLocationAvailable);
        }

        public override void OnLocationResult(LocationResult result)
        {
            // When a result has no locations, it is reported as unavailable and then as a null
            // location, so the update delegate must handle null.
            if (result.Locations.Any())
                _locationUpdateAction?.Invoke(result.Locations.First());
            else
            {
                _locationAvailabiltyAction?.Invoke(false);
                _locationUpdateAction?.Invoke(null);
            }
        }
    }
}
