// Stand-in for Android.Gms.Maps.Model.PolylineOptions and Polyline (Google Play services maps):
// the points, colour and geodesic flag of a line on the map.
using System.Collections.Generic;

namespace Android.Gms.Maps.Model
{
    public sealed partial class PolylineOptions : Java.Lang.Object
    {
        public IList<LatLng> Points { get; } = new List<LatLng>();
        public int Color { get; private set; } = unchecked((int)0xFF000000);
        public bool IsGeodesic { get; private set; }

        public PolylineOptions Add(LatLng point)
        {
            Points.Add(point);
            return this;
        }

        public PolylineOptions Geodesic(bool geodesic)
        {
            IsGeodesic = geodesic;
            return this;
        }

        public PolylineOptions InvokeColor(int color)
        {
            Color = color;
            return this;
        }
    }

    public sealed partial class Polyline : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        /// <summary>
        /// Only the points, colour and geodesic flag are kept; the Play services polyline also has
        /// width, visibility and other settings.
        /// </summary>
        internal Polyline(GoogleMap map, PolylineOptions options)
        {
            _map = map;
            Points = new List<LatLng>(options.Points);
            Color = options.Color;
            Geodesic = options.IsGeodesic;
        }

        public IList<LatLng> Points { get; set; }
        public int Color { get; set; }
        public bool Geodesic { get; set; }

        public void Remove() => _map.Polylines.Remove(this);
    }
}
