using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API;
using NordeRo.GlobalBooker.Networking.RoutingService.Google;
using TimeZone = NordeRo.GlobalBooker.Models.TimeZone;

namespace NordeRo.GlobalBooker.Utils
{
    /// <summary>
    /// Shared helpers: the time zone of a position (Google time zone web service), local date
    /// texts, map zoom, polyline encoding and HTML text.
    /// </summary>
    public class Utils
    {
        private static readonly Lazy<Utils> Lazy = new Lazy<Utils>(() => new Utils());

        public static Utils Instance => Lazy.Value;

        /// <summary>Size of the screen in pixels.</summary>
        public static Android.Graphics.Point ScreenSize
        {
            get
            {
                var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
                return new Android.Graphics.Point(metrics.WidthPixels, metrics.HeightPixels);
            }
        }

        #region Time zones

        /// <summary>
        /// The time zone at a position now, or null when the position is unset or the lookup fails.
        /// Blocks until the time zone service answers.
        /// </summary>
        public TimeZoneInfo GetTimeZone(GEOLocation location)
        {
            if (location == null || !location.IsValidLocation())
                return null;

            try
            {
                return ToTimeZoneInfo(GoogleWebService.Get<GoogleTimeZoneInfo>(TimeZoneUrl(location, DateTime.UtcNow)));
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                return null;
            }
        }

        /// <summary>
        /// Looks the time zone at a position up for the given UTC time in the background; the
        /// callback gets it (offsets in milliseconds), or null when the lookup fails.
        /// </summary>
        public async void GetTimeZone(GEOLocation location, DateTime dateTimeUtc, Action<TimeZone> callbackAction)
        {
            GoogleTimeZoneInfo info = null;
            try
            {
                if (location != null && location.IsValidLocation())
                    info = await GoogleWebService.GetAsync<GoogleTimeZoneInfo>(TimeZoneUrl(location, dateTimeUtc));
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }

            callbackAction?.Invoke(info == null || !string.Equals(info.Status, "OK", StringComparison.OrdinalIgnoreCase)
                ? null
                : new TimeZone
                {
                    RawOffset = (int)(info.RawOffset * 1000),
                    DstOffset = (int)(info.DSTOffset * 1000),
                    TimeZoneID = info.TimeZoneID,
                    TimeZoneName = info.TimeZoneName
                });
        }

        private static string TimeZoneUrl(GEOLocation location, DateTime dateTimeUtc)
        {
            long timestamp = (long)(dateTimeUtc.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
            return GoogleWebService.BuildUrl("timezone",
                ("location", GoogleWebService.LatLng(location.Latitude, location.Longitude)),
                ("timestamp", timestamp.ToString(CultureInfo.InvariantCulture)),
                ("key", GlobalBookerModel.Instance.AppConfig?.GoogleMapsAPIKey));
        }

        /// <summary>
        /// The system zone of the answered id; an id the system does not know becomes a fixed zone
        /// with the answered offsets.
        /// </summary>
        private static TimeZoneInfo ToTimeZoneInfo(GoogleTimeZoneInfo info)
        {
            if (info == null || !string.Equals(info.Status, "OK", StringComparison.OrdinalIgnoreCase))
                return null;

            if (!string.IsNullOrWhiteSpace(info.TimeZoneID) &&
                TimeZoneInfo.TryFindSystemTimeZoneById(info.TimeZoneID, out TimeZoneInfo zone))
                return zone;

            var offset = TimeSpan.FromSeconds(info.RawOffset + info.DSTOffset);
            return TimeZoneInfo.CreateCustomTimeZone(info.TimeZoneID ?? offset.ToString(), offset, info.TimeZoneName, info.TimeZoneName);
        }

        /// <summary>The local time in the zone (the device zone when none) of a UTC time.</summary>
        public DateTime GetLocalTime(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTimeUtc, DateTimeKind.Utc), timeZone ?? TimeZoneInfo.Local);
        }

        /// <summary>The UTC time of a local time in the zone (the device zone when none).</summary>
        public DateTime GetUtcTime(TimeZoneInfo timeZone, DateTime localDateTime)
        {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(localDateTime, DateTimeKind.Unspecified), timeZone ?? TimeZoneInfo.Local);
        }

        /// <summary>Whether a UTC time falls on today's date in the zone.</summary>
        public bool IsToday(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return GetLocalTime(timeZone, dateTimeUtc).Date == GetLocalTime(timeZone, DateTime.UtcNow).Date;
        }

        /// <summary>Local date and time, e.g. "12 Mar 2024 3:05 PM".</summary>
        public string FriendlyLocalDateTime(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return GetLocalTime(timeZone, dateTimeUtc).ToString("d MMM yyyy h:mm tt");
        }

        /// <summary>Local booking time for the history list, e.g. "Tue 12 Mar, 3:05 PM".</summary>
        public string FriendlyLocalBookingDateTime(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return GetLocalTime(timeZone, dateTimeUtc).ToString("ddd d MMM, h:mm tt");
        }

        /// <summary>Requested pickup time, e.g. "Tue 12 Mar, 3:05 PM".</summary>
        public string FriendlyLocalRequestedDateTime(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return GetLocalTime(timeZone, dateTimeUtc).ToString("ddd d MMM, h:mm tt");
        }

        /// <summary>Local date shown on the pickup-time buttons, e.g. "Tue 12 Mar".</summary>
        public string HomeScreenDate(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return GetLocalTime(timeZone, dateTimeUtc).ToString("ddd d MMM");
        }

        /// <summary>Local time shown on the pickup-time buttons, e.g. "3:05 PM".</summary>
        public string HomeScreenTime(TimeZoneInfo timeZone, DateTime dateTimeUtc)
        {
            return GetLocalTime(timeZone, dateTimeUtc).ToString("h:mm tt");
        }

        #endregion

        #region Map

        /// <summary>Centres the map on a point at the configured zoom (15 when none).</summary>
        public void ZoomMap(GoogleMap map, LatLng location)
        {
            if (map == null || location == null)
                return;

            int zoom = GlobalBookerModel.Instance.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0
                ? GlobalBookerModel.Instance.AppConfiguration.DefaultBookingAcceptZoomLevel
                : 15;
            var builder = CameraPosition.InvokeBuilder();
            builder.Target(location);
            builder.Zoom(zoom);
            map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(builder.Build()));
        }

        /// <summary>Fits the map to all the points, e.g. a route.</summary>
        public void ZoomMap(GoogleMap map, IList<LatLng> locations)
        {
            if (map == null || locations == null || locations.Count == 0)
                return;

            var builder = new LatLngBounds.Builder();
            foreach (var location in locations)
                builder.Include(location);
            map.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(builder.Build(), 100));
        }

        #endregion

        /// <summary>Google encoded polyline of the points (5 decimal places).</summary>
        public string Encode(List<RouteLocation> locations)
        {
            var encoded = new StringBuilder();
            long lastLatitude = 0, lastLongitude = 0;
            foreach (var location in locations)
            {
                long latitude = (long)Math.Round(location.Latitude * 1e5);
                long longitude = (long)Math.Round(location.Longitude * 1e5);
                EncodeValue(latitude - lastLatitude, encoded);
                EncodeValue(longitude - lastLongitude, encoded);
                lastLatitude = latitude;
                lastLongitude = longitude;
            }
            return encoded.ToString();
        }

        private static void EncodeValue(long value, StringBuilder encoded)
        {
            value = value < 0 ? ~(value << 1) : value << 1;
            while (value >= 0x20)
            {
                encoded.Append((char)((0x20 | (value & 0x1f)) + 63));
                value >>= 5;
            }
            encoded.Append((char)(value + 63));
        }

        /// <summary>Styled text of an HTML string, for dialogs.</summary>
        public Android.Text.ISpanned FromHtml(string html)
        {
            return Android.Text.Html.FromHtml(html ?? string.Empty, Android.Text.FromHtmlOptions.ModeLegacy);
        }
    }
}
