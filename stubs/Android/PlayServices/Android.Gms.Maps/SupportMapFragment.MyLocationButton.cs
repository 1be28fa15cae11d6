// Stand-in for the controls Google Maps puts into its map view (Play services): the my-location
// button (view id 2) in a RelativeLayout beside the view with id 1, where apps find and move it.
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
    public partial class SupportMapFragment
    {
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var controls = new RelativeLayout(view.Context);
            controls.AddView(new View(view.Context) { Id = 1 }, new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            controls.AddView(new View(view.Context) { Id = 2 }, new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            (view as ViewGroup)?.AddView(controls);
        }
    }
}
