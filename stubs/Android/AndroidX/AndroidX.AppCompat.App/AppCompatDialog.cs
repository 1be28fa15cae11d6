// Stand-in for AndroidX.AppCompat.App.AppCompatDialog (AndroidX): a Dialog.
using Android.App;
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context)
        {
        }
    }
}
