// Stand-in for AndroidX.Fragment.App.FragmentActivity (AndroidX): an activity with a
// SupportFragmentManager whose fragments follow the activity's lifecycle, as AndroidX dispatches it.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Activity, LayoutInflater.IFactory2
    {
        FragmentManager _fragments;
        bool _activityCreated;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => _fragments ?? (_fragments = new FragmentManager(this));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Fragments kept in savedInstanceState are not restored in this stub. Only fragments
            // added after OnCreate exist. AndroidX restores the fragment manager's saved fragments
            // during OnCreate.
            SupportFragmentManager.DispatchState(Fragment.Created);
        }

        /// <summary>The factory of this activity's inflater: &lt;fragment&gt; elements of its layouts
        /// go to SupportFragmentManager.</summary>
        View LayoutInflater.IFactory2.OnCreateView(View parent, string name, Context context, IAttributeSet attrs) =>
            ((LayoutInflater.IFactory2)SupportFragmentManager).OnCreateView(parent, name, context, attrs);

        protected override void OnStart()
        {
            if (!_activityCreated)
            {
                _activityCreated = true;
                SupportFragmentManager.DispatchState(Fragment.ActivityCreated);
            }
            SupportFragmentManager.ExecPendingActions();
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            SupportFragmentManager.DispatchState(Fragment.Resumed);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SupportFragmentManager.DispatchState(Fragment.ActivityCreated);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SupportFragmentManager.DispatchState(Fragment.Initializing);
        }

        internal override void DispatchActivityResult(object who, int requestCode, Result resultCode, Intent data)
        {
            if (who is Fragment fragment) fragment.OnActivityResult(requestCode, (int)resultCode, data);
            else base.DispatchActivityResult(who, requestCode, resultCode, data);
        }

        internal override void DispatchRequestPermissionsResult(object who, int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (who is Fragment fragment) fragment.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            else base.DispatchRequestPermissionsResult(who, requestCode, permissions, grantResults);
        }
    }
}
