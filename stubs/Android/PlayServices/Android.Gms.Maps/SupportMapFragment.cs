// Stand-in for Android.Gms.Maps.SupportMapFragment and IOnMapReadyCallback (Google Play services
// maps): the fragment shows an empty frame where the map would be, owns one GoogleMap and hands it
// to each GetMapAsync callback on the main looper. Tests reach the map the same way: find the
// fragment and call GetMapAsync.
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public partial class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        private readonly GoogleMap _map = new GoogleMap();

        public SupportMapFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            new FrameLayout(inflater.Context);

        public void GetMapAsync(IOnMapReadyCallback callback) => Looper.MainLooper.Post(() => callback.OnMapReady(_map), 0);
    }
}
