// Stand-in for Android.Content.DialogClickEventArgs and DialogButtonType (Mono.Android): what a
// dialog's button and item click handlers receive.
using System;

namespace Android.Content
{
    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        // The item index, or a DialogButtonType value for a button.
        public int Which { get; }
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }
}
