// Stand-in for Android.Gms.Maps.Model.CameraPosition and its Builder (Google Play services maps):
// where the camera looks (target), its zoom, tilt and bearing.
namespace Android.Gms.Maps.Model
{
    public sealed partial class CameraPosition : Java.Lang.Object
    {
        /// <summary>
        /// Accepts any values; the Play services constructor throws on a null target or on a tilt
        /// outside 0 to 90 degrees.
        /// </summary>
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }

        public static Builder InvokeBuilder() => new Builder();

        public sealed partial class Builder : Java.Lang.Object
        {
            private LatLng _target;
            private float _zoom;
            private float _tilt;
            private float _bearing;

            public Builder Target(LatLng location)
            {
                _target = location;
                return this;
            }

            public Builder Zoom(float zoom)
            {
                _zoom = zoom;
                return this;
            }

            public CameraPosition Build() => new CameraPosition(_target, _zoom, _tilt, _bearing);
        }
    }
}
