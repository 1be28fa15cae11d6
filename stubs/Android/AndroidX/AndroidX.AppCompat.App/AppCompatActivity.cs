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

        public void SetSupportActionBar(Toolbar toolbar)
        {
            if (SupportActionBar?.Toolbar != null) SupportActionBar.Toolbar.HomeAction = null;
            SupportActionBar = toolbar == null ? null : new ActionBar(this, toolbar);
        }
    }
}
