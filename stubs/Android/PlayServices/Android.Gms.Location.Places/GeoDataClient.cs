// Stand-in for Android.Gms.Location.Places.GeoDataClient (Google Play services places): only a
// parameter type of the project's geocoder; it answers nothing.
namespace Android.Gms.Location.Places
{
    public partial class GeoDataClient : Java.Lang.Object
    {
    }
}
