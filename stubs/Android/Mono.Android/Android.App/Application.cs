// Stand-in for Android.App.Application (Mono.Android): the host creates it through the
// (IntPtr, JniHandleOwnership) constructor and calls OnCreate; the last one created is
// Application.Context, the application context.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        private static Context _context;

        public Application()
        {
            _context = this;
        }

        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            _context = this;
        }

        public static Context Context => _context;

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }
}
