// Stand-in for AndroidX.AppCompat.App.AppCompatActivity (AndroidX): a FragmentActivity with a
// support action bar made from the Toolbar the screen sets.
using System;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : FragmentActivity
    {
        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ActionBar SupportActionBar { get; private set; }

        // A toolbar that was the action bar before keeps its navigation button, as on Android.
        public void SetSupportActionBar(Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar(this, toolbar);
    }
}
