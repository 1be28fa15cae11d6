// Stand-in for Java.Util.Locale (Mono.Android): the locales the machine's culture data knows,
// with their region code and the region's name.
using System.Globalization;
using System.Linq;

namespace Java.Util
{
    public partial class Locale : Java.Lang.Object
    {
        private readonly RegionInfo _region;

        private Locale(CultureInfo culture)
        {
            if (!culture.IsNeutralCulture)
            {
                try
                {
                    _region = new RegionInfo(culture.Name);
                }
                catch (System.ArgumentException)
                {
                }
            }
        }

        public static Locale[] GetAvailableLocales() =>
            CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => c.Name.Length > 0).Select(c => new Locale(c)).ToArray();

        /// <summary>The region code ("US"), empty for a language-only locale.</summary>
        public string Country => _region?.TwoLetterISORegionName ?? "";

        /// <summary>The region's name in English, the language of this stand-in device.</summary>
        public string DisplayCountry => _region?.EnglishName ?? "";
    }
}
