// Stand-in for Android.Text.Html (Mono.Android): FromHtml gives the text the HTML shows — tags
// dropped, <br> and paragraph ends as line breaks, entities decoded; no styling spans are kept.
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public partial class Html : Java.Lang.Object
    {
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = Regex.Replace(source ?? string.Empty, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</(p|div|h[1-6])\s*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<li[^>]*>", "\n• ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            return new SpannableString(WebUtility.HtmlDecode(text).Trim(' ', '\n'));
        }
    }

    [System.Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63
    }
}
