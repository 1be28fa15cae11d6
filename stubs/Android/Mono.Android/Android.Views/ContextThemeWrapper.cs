// Stand-in for Android.Views.ContextThemeWrapper (Mono.Android): the base of Activity; themes
// are not applied here.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
