// Stand-in for Android.Text.IInputFilter and InputFilterLengthFilter (Mono.Android): filters that a
// text field runs its new text through; the length filter keeps at most Max characters.
using Java.Lang;

namespace Android.Text
{
    public partial interface IInputFilter
    {
        /// <summary>Returns what replaces source[start, end) in dest[dstart, dend), or null to keep it as it is.</summary>
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; private set; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0) return new SpannableString(string.Empty);
            if (keep >= end - start) return null;
            keep += start;
            if (char.IsHighSurrogate(source.CharAt(keep - 1)))
            {
                --keep;
                if (keep == start) return new SpannableString(string.Empty);
            }
            return new SpannableString(source.ToString().Substring(start, keep - start));
        }
    }
}
