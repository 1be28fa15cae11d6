// Stand-in for Android.Gms.Maps.Model.MarkerOptions, Marker, BitmapDescriptor and
// BitmapDescriptorFactory (Google Play services maps): a marker keeps its position, icon, anchor,
// title and whether its info window shows; Remove takes it off its map.
namespace Android.Gms.Maps.Model
{
    public sealed partial class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor iconDescriptor)
        {
            Icon = iconDescriptor;
            return this;
        }

        public MarkerOptions Anchor(float u, float v)
        {
            AnchorU = u;
            AnchorV = v;
            return this;
        }
    }

    public sealed partial class Marker : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        /// <summary>
        /// Only the position and icon are taken from the options; the anchor set on them is not
        /// kept on the marker.
        /// </summary>
        internal Marker(GoogleMap map, MarkerOptions options)
        {
            _map = map;
            Position = options.Position;
            Icon = options.Icon;
        }

        public LatLng Position { get; set; }
        public BitmapDescriptor Icon { get; }
        public string Title { get; set; }
        public bool IsInfoWindowShown { get; private set; }

        public void ShowInfoWindow() => IsInfoWindowShown = true;

        public void Remove() => _map.Markers.Remove(this);
    }

    public sealed partial class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Android.Graphics.Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Android.Graphics.Bitmap Bitmap { get; }
    }

    public static partial class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor(image);
    }
}
