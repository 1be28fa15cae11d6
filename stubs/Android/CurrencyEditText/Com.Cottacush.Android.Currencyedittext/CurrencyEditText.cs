// Stand-in for Com.Cottacush.Android.Currencyedittext.CurrencyEditText (the CurrencyEditText
// binding): the app imports its namespace; the view is a plain edit text here.
using System;
using global::Android.Content;
using global::Android.Runtime;
using global::Android.Util;
using global::Android.Widget;

namespace Com.Cottacush.Android.Currencyedittext
{
    public partial class CurrencyEditText : EditText
    {
        public CurrencyEditText(Context context) : base(context)
        {
        }

        public CurrencyEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CurrencyEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
