// Stand-in for Android.Locations.Location and Address (Mono.Android): a position fix and a
// geocoded address, as plain values.
using System.Collections.Generic;

namespace Android.Locations
{
    public partial class Location : Java.Lang.Object
    {
        private float _accuracy;

        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public float Speed { get; set; }

        public bool HasAccuracy { get; private set; }

        public float Accuracy
        {
            get => _accuracy;
            set { _accuracy = value; HasAccuracy = true; }
        }
    }

    public partial class Address : Java.Lang.Object
    {
        private readonly List<string> _lines = new List<string>();

        public int MaxAddressLineIndex => _lines.Count - 1;

        /// <summary>
        /// A negative index makes the list throw ArgumentOutOfRangeException here, where Android
        /// throws IllegalArgumentException.
        /// </summary>
        public string GetAddressLine(int index) => index < _lines.Count ? _lines[index] : null;

        public string FeatureName { get; set; }

        public string SubThoroughfare { get; set; }

        public string Thoroughfare { get; set; }

        public string Locality { get; set; }

        public string SubLocality { get; set; }

        public string AdminArea { get; set; }

        public string SubAdminArea { get; set; }

        public string CountryName { get; set; }

        public string PostalCode { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
