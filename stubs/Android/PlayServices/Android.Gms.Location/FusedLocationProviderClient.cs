// Stand-in for the fused location provider of Android.Gms.Location (Google Play services
// location): the device position is the setting DEVICE_LOCATION ("lat,lng", an environment
// variable, read on each request), else there is none. RequestLocationUpdatesAsync delivers it
// once to the callback on the main looper: availability, then a result holding the location (or
// availability false alone when there is none). GetLastLocationAsync answers it, or null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.Gms.Location
{
    public static partial class LocationServices
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();
    }

    public partial class FusedLocationProviderClient : Java.Lang.Object
    {
        private readonly HashSet<LocationCallback> _callbacks = new HashSet<LocationCallback>();

        internal FusedLocationProviderClient()
        {
        }

        public Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback) =>
            RequestLocationUpdatesAsync(request, callback, null);

        public Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback, Looper looper)
        {
            lock (_callbacks) _callbacks.Add(callback);
            // Delivers once on the main looper. The looper argument, Interval and Priority are
            // ignored, while Play services keep sending updates on the given looper about every
            // Interval until the callback is removed.
            Looper.MainLooper.Post(() =>
            {
                lock (_callbacks)
                {
                    if (!_callbacks.Contains(callback))
                        return;
                }
                Android.Locations.Location location = DeviceLocation();
                callback.OnLocationAvailability(new LocationAvailability(location != null));
                if (location != null)
                    callback.OnLocationResult(LocationResult.Create(new List<Android.Locations.Location> { location }));
            }, 0);
            return Task.CompletedTask;
        }

        public Task RemoveLocationUpdatesAsync(LocationCallback callback)
        {
            lock (_callbacks) _callbacks.Remove(callback);
            return Task.CompletedTask;
        }

        public Task<Android.Locations.Location> GetLastLocationAsync() => Task.FromResult(DeviceLocation());

        // DEVICE_LOCATION = "lat,lng" in degrees, e.g. "53.3498,-6.2603".
        private static Android.Locations.Location DeviceLocation()
        {
            string[] parts = Environment.GetEnvironmentVariable("DEVICE_LOCATION")?.Split(',');
            if (parts == null || parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
                return null;
            return new Android.Locations.Location("fused") { Latitude = latitude, Longitude = longitude, Accuracy = 10 };
        }
    }

    public partial class LocationRequest : Java.Lang.Object
    {
        public const int PriorityBalancedPowerAccuracy = 102;

        public int Priority { get; private set; } = PriorityBalancedPowerAccuracy;
        public long Interval { get; private set; }

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }

        public LocationRequest SetInterval(long millis)
        {
            Interval = millis;
            return this;
        }
    }

    public partial class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationAvailability(LocationAvailability locationAvailability)
        {
        }

        public virtual void OnLocationResult(LocationResult result)
        {
        }
    }

    public sealed partial class LocationAvailability : Java.Lang.Object
    {
        internal LocationAvailability(bool isLocationAvailable)
        {
            IsLocationAvailable = isLocationAvailable;
        }

        public bool IsLocationAvailable { get; }
    }

    public sealed partial class LocationResult : Java.Lang.Object
    {
        private LocationResult(IList<Android.Locations.Location> locations)
        {
            Locations = locations;
        }

        public IList<Android.Locations.Location> Locations { get; }

        public static LocationResult Create(IList<Android.Locations.Location> locations) => new LocationResult(locations);
    }
}
