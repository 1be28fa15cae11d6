// Stand-in for Com.Google.Maps.Android.SphericalUtil and PolyUtil (Google Maps Android utility
// library), computing for real: great-circle distance and destination point on a spherical earth
// of radius 6,371,009 m, and decoding of Google's encoded polyline format.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Com.Google.Maps.Android
{
    public static partial class SphericalUtil
    {
        private const double EarthRadius = 6371009;

        private static double ToRadians(double degrees) => degrees * Math.PI / 180.0;

        private static double ToDegrees(double radians) => radians * 180.0 / Math.PI;

        // The haversine formula: metres along the great circle between the two points.
        public static double ComputeDistanceBetween(LatLng from, LatLng to)
        {
            double lat1 = ToRadians(from.Latitude), lat2 = ToRadians(to.Latitude);
            double sinHalfDLat = Math.Sin((lat2 - lat1) / 2);
            double sinHalfDLng = Math.Sin(ToRadians(to.Longitude - from.Longitude) / 2);
            double h = sinHalfDLat * sinHalfDLat + Math.Cos(lat1) * Math.Cos(lat2) * sinHalfDLng * sinHalfDLng;
            return 2 * EarthRadius * Math.Asin(Math.Min(1.0, Math.Sqrt(h)));
        }

        // The point reached by going distance metres from `from` along the great circle that
        // starts at heading degrees clockwise from north.
        public static LatLng ComputeOffset(LatLng from, double distance, double heading)
        {
            double angular = distance / EarthRadius;
            double bearing = ToRadians(heading);
            double lat1 = ToRadians(from.Latitude), lng1 = ToRadians(from.Longitude);
            double sinLat2 = Math.Sin(lat1) * Math.Cos(angular) + Math.Cos(lat1) * Math.Sin(angular) * Math.Cos(bearing);
            double lat2 = Math.Asin(Math.Max(-1.0, Math.Min(1.0, sinLat2)));
            double lng2 = lng1 + Math.Atan2(Math.Sin(bearing) * Math.Sin(angular) * Math.Cos(lat1), Math.Cos(angular) - Math.Sin(lat1) * sinLat2);
            return new LatLng(ToDegrees(lat2), ToDegrees(lng2));
        }
    }

    public static partial class PolyUtil
    {
        // Google's encoded polyline format: each coordinate is the difference from the previous
        // one, in 1e-5 degrees, zig-zag signed, sent as 5-bit groups (low first) plus 63, with
        // 0x20 set on every group but the last.
        public static IList<LatLng> Decode(string encodedPath)
        {
            var path = new List<LatLng>();
            int index = 0, lat = 0, lng = 0;
            while (index < encodedPath.Length)
            {
                lat += NextValue(encodedPath, ref index);
                lng += NextValue(encodedPath, ref index);
                path.Add(new LatLng(lat * 1e-5, lng * 1e-5));
            }
            return path;
        }

        private static int NextValue(string encoded, ref int index)
        {
            int result = 0, shift = 0, chunk;
            do
            {
                chunk = encoded[index++] - 63;
                result |= (chunk & 0x1f) << shift;
                shift += 5;
            } while (chunk >= 0x20);
            return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
        }
    }
}
