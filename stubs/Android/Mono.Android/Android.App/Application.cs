// Stand-in for Android.App.Application (Mono.Android): the host creates it through the
// (IntPtr, JniHandleOwnership) constructor and calls OnCreate.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }
    }
}
