// Stand-in for AndroidX.AppCompat.App.AppCompatDialogFragment (AndroidX): a DialogFragment whose
// dialog is an AppCompatDialog.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatDialogFragment : DialogFragment
    {
        public AppCompatDialogFragment()
        {
        }

        protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// AndroidX passes the fragment's theme as well; this stub uses none.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(RequireActivity());
    }
}
