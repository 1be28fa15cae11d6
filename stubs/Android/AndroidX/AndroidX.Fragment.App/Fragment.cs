// Stand-in for AndroidX.Fragment.App.Fragment (AndroidX): a part of a screen whose lifecycle its
// FragmentManager runs in Android's order (OnAttach, OnCreate, OnCreateView, OnViewCreated,
// OnActivityCreated, OnStart, OnResume, and back); its view goes into the container found by id.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class Fragment : Java.Lang.Object
    {
        // Lifecycle states, as FragmentManager moves them.
        internal const int Initializing = 0, Attached = 1, Created = 2, ActivityCreated = 3, Started = 4, Resumed = 5;

        internal int State = Initializing;
        internal bool FromLayout;
        FragmentManager _childFragmentManager;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        /// <summary>
        /// AndroidX takes the resources from requireContext() and throws when the fragment is not
        /// attached. This stub falls back to the application's resources, and gives null only when
        /// that context is null.
        /// </summary>
        public Resources Resources => (Activity ?? (Context)Android.App.Application.Context)?.Resources;

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        /// <summary>The container view id it was added to (or its layout id).</summary>
        public int Id { get; internal set; }

        public FragmentManager ParentFragmentManager { get; internal set; }

        /// <summary>
        /// AndroidX throws when the fragment has not been attached yet. Here the manager is made on
        /// first use at any time.
        /// </summary>
        public FragmentManager ChildFragmentManager => _childFragmentManager ?? (_childFragmentManager = new FragmentManager(this));

        public bool IsAdded { get; internal set; }

        /// <summary>
        /// This is internal here. AndroidX's public requireActivity throws IllegalStateException,
        /// while this stub throws InvalidOperationException.
        /// </summary>
        internal FragmentActivity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity.");

        // ---- lifecycle -----------------------------------------------------------------------

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>The activity's inflater, whose &lt;fragment&gt; elements go to ChildFragmentManager.</summary>
        public virtual LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState)
        {
            var inflater = RequireActivity().LayoutInflater.CloneInContext(Activity);
            inflater.Factory2 = ChildFragmentManager;
            return inflater;
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        // Hooks for DialogFragment around the public lifecycle.
        internal virtual void AfterActivityCreated()
        {
        }

        internal virtual void AfterStart()
        {
        }

        internal virtual void BeforeStop()
        {
        }

        internal virtual void AfterDestroyView()
        {
        }

        internal virtual void AfterDetach()
        {
        }

        internal bool HasChildFragmentManager => _childFragmentManager != null;

        // ---- starting activities, permissions ------------------------------------------------

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityFromChild(this, intent, requestCode);

        public void RequestPermissions(string[] permissions, int requestCode) => RequireActivity().RequestPermissionsFor(this, permissions, requestCode);

        public override string ToString() => GetType().Name + (Tag != null ? " tag=" + Tag : "") + (Id != 0 ? " id=" + Id : "");
    }
}
