/*
 * Reports the device platform as a fixed "Android", plus the app version and build strings from
 * Xamarin.Essentials AppInfo, alongside a settable culture code.
 */
using Xamarin.Essentials;

namespace NordeRo.GlobalBooker.Models
{
    public class AppDetails : DeviceIdentifier
    {
        public string DeviceOS => "Android";

		public string AppVersion => AppInfo.VersionString;

		public string TagName => AppInfo.BuildString;

        /// <summary>
        /// 'Locale Identifier', a culture code.
        /// </summary>
        public int LCID { get; set; }
    }
}
