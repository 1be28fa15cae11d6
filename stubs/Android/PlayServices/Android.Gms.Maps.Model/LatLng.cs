// Stand-in for Android.Gms.Maps.Model.LatLng and LatLngBounds (Google Play services maps): a point
// in degrees (latitude clamped to [-90, 90], longitude wrapped to [-180, 180)) and a box built
// from points, with the longitude span that crosses the 180th meridian when that is shorter.
using System;

namespace Android.Gms.Maps.Model
{
    public sealed partial class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90.0, Math.Min(90.0, latitude));
            Longitude = -180.0 <= longitude && longitude < 180.0
                ? longitude
                : ((longitude - 180.0) % 360.0 + 360.0) % 360.0 - 180.0;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override bool Equals(object obj) => obj is LatLng other && other.Latitude == Latitude && other.Longitude == Longitude;

        public override int GetHashCode() => (Latitude, Longitude).GetHashCode();

        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public sealed partial class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// No check here; the Play services constructor throws when the southwest latitude is north
        /// of the northeast one.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }

        public LatLng Center
        {
            get
            {
                double west = Southwest.Longitude;
                double east = Northeast.Longitude;
                if (west > east)
                    east += 360.0;
                return new LatLng((Southwest.Latitude + Northeast.Latitude) / 2.0, (west + east) / 2.0);
            }
        }

        public sealed partial class Builder : Java.Lang.Object
        {
            private double _south = double.PositiveInfinity;
            private double _north = double.NegativeInfinity;
            private double _west = double.NaN;
            private double _east = double.NaN;

            public Builder Include(LatLng point)
            {
                _south = Math.Min(_south, point.Latitude);
                _north = Math.Max(_north, point.Latitude);
                double lng = point.Longitude;
                if (double.IsNaN(_west))
                {
                    _west = _east = lng;
                }
                else if (!Covers(lng))
                {
                    // Grow towards the side that needs the smaller extension.
                    if (Mod360(_west - lng) < Mod360(lng - _east))
                        _west = lng;
                    else
                        _east = lng;
                }
                return this;
            }

            public LatLngBounds Build()
            {
                if (double.IsNaN(_west))
                    throw new InvalidOperationException("no included points");
                return new LatLngBounds(new LatLng(_south, _west), new LatLng(_north, _east));
            }

            private bool Covers(double lng) => _west <= _east ? _west <= lng && lng <= _east : _west <= lng || lng <= _east;

            private static double Mod360(double value) => (value % 360.0 + 360.0) % 360.0;
        }
    }
}
