// Stand-in for Android.Gms.Maps.GoogleMap, UiSettings, CameraUpdate and CameraUpdateFactory
// (Google Play services maps): the map keeps its camera, markers, polylines, padding, settings and
// listeners, and draws nothing. Moving the camera (MoveCamera/AnimateCamera) sets the new position
// at once, then raises move-started, move and idle on the main looper, as a real map does after a
// move made in code (reason ReasonDeveloperAnimation); Drag moves it as a finger does (ReasonGesture).
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.OS;

namespace Android.Gms.Maps
{
    public sealed partial class GoogleMap : Java.Lang.Object
    {
        public interface IOnCameraMoveStartedListener
        {
            void OnCameraMoveStarted(int reason);
        }

        public interface IOnCameraMoveListener
        {
            void OnCameraMove();
        }

        public interface IOnCameraIdleListener
        {
            void OnCameraIdle();
        }

        public interface IOnMyLocationButtonClickListener
        {
            bool OnMyLocationButtonClick();
        }

        public const int ReasonGesture = 1;
        public const int ReasonApiAnimation = 2;
        public const int ReasonDeveloperAnimation = 3;

        private IOnCameraMoveStartedListener _cameraMoveStartedListener;
        private IOnCameraMoveListener _cameraMoveListener;
        private IOnCameraIdleListener _cameraIdleListener;
        private IOnMyLocationButtonClickListener _myLocationButtonClickListener;

        internal GoogleMap()
        {
        }

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);

        public UiSettings UiSettings { get; } = new UiSettings();

        public bool MyLocationEnabled { get; set; }

        public List<Marker> Markers { get; } = new List<Marker>();

        public List<Polyline> Polylines { get; } = new List<Polyline>();

        public (int Left, int Top, int Right, int Bottom) Padding { get; private set; }

        public void SetOnCameraMoveStartedListener(IOnCameraMoveStartedListener listener) => _cameraMoveStartedListener = listener;

        public void SetOnCameraMoveListener(IOnCameraMoveListener listener) => _cameraMoveListener = listener;

        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) => _cameraIdleListener = listener;

        public void SetOnMyLocationButtonClickListener(IOnMyLocationButtonClickListener listener) => _myLocationButtonClickListener = listener;

        public void MoveCamera(CameraUpdate update) => Move(update, ReasonDeveloperAnimation);

        public void AnimateCamera(CameraUpdate update) => Move(update, ReasonDeveloperAnimation);

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            Markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var polyline = new Polyline(this, options);
            Polylines.Add(polyline);
            return polyline;
        }

        public void Clear()
        {
            Markers.Clear();
            Polylines.Clear();
        }

        public void SetPadding(int left, int top, int right, int bottom) => Padding = (left, top, right, bottom);

        // What a tap on the my-location button does: the listener may consume it; otherwise the
        // map does nothing here (it has no location layer). Returns whether it was consumed.
        public bool ClickMyLocationButton() => _myLocationButtonClickListener?.OnMyLocationButtonClick() ?? false;

        // A finger dragging the map until its centre is over the target: as a move in code, but
        // the move starts for a gesture (ReasonGesture).
        public void Drag(LatLng target) =>
            Move(new CameraUpdate(current => new CameraPosition(target, current.Zoom, current.Tilt, current.Bearing)), ReasonGesture);

        // The position is set at once; the listeners hear of it on the main looper.
        private void Move(CameraUpdate update, int reason)
        {
            CameraPosition = update.Apply(CameraPosition);
            Looper.MainLooper.Post(() =>
            {
                _cameraMoveStartedListener?.OnCameraMoveStarted(reason);
                _cameraMoveListener?.OnCameraMove();
                _cameraIdleListener?.OnCameraIdle();
            }, 0);
        }
    }

    public sealed partial class UiSettings : Java.Lang.Object
    {
        internal UiSettings()
        {
        }

        public bool CompassEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool ScrollGesturesEnabled { get; set; } = true;
        public bool TiltGesturesEnabled { get; set; } = true;
        public bool ZoomGesturesEnabled { get; set; } = true;
    }

    public sealed partial class CameraUpdate : Java.Lang.Object
    {
        private readonly System.Func<CameraPosition, CameraPosition> _apply;

        internal CameraUpdate(System.Func<CameraPosition, CameraPosition> apply)
        {
            _apply = apply;
        }

        internal CameraPosition Apply(CameraPosition current) => _apply(current);
    }

    public static partial class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(current => cameraPosition);

        // Centres the camera on the bounds; with no screen size here the zoom stays as it is.
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) =>
            new CameraUpdate(current => new CameraPosition(bounds.Center, current.Zoom, current.Tilt, current.Bearing));
    }
}
