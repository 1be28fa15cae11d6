// Stand-in for the Google Maps web services the app calls (GET /maps/api/{service}/json): reverse
// geocoding, place autocomplete and details over the gazetteer, straight-line directions and time
// zones, answered in Google's JSON shape.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal sealed class GoogleApi
    {
        private readonly StubServer _server;

        public GoogleApi(StubServer server) => _server = server;

        public Reply Handle(string path, IQueryCollection query, string rawQuery)
        {
            string Arg(string name) => query.TryGetValue(name, out var value) ? value.ToString() : null;
            JObject answer = path.Substring("/maps/api/".Length).ToLowerInvariant() switch
            {
                "geocode/json" => Geocode(Geo.Parse(Arg("latlng"))),
                "place/autocomplete/json" => Autocomplete(Arg("input"), Geo.Parse(Arg("location")), Arg("radius"), query.ContainsKey("strictbounds")),
                "place/details/json" => Details(Arg("placeid") ?? Arg("place_id")),
                "directions/json" => Signed(path, rawQuery, Arg("client"))
                    ? Directions(Point(Arg("origin")), Point(Arg("destination")))
                    : Status("REQUEST_DENIED", "The request signature is invalid."),
                "timezone/json" => TimeZone(Geo.Parse(Arg("location")), Arg("timestamp")),
                _ => null
            };
            return answer == null
                ? Reply.Text(404, "text/plain", "No such service: " + path)
                : Reply.Text((string)answer["status"] == "REQUEST_DENIED" ? 403 : 200, "application/json", answer.ToString(Formatting.None));
        }

        private static JObject Status(string status, string message = null)
        {
            var answer = new JObject { ["status"] = status };
            if (message != null)
                answer["error_message"] = message;
            return answer;
        }

        /// <summary>Reverse geocoding: the nearest places (within 50 km), nearest first.</summary>
        private static JObject Geocode(Geo position)
        {
            if (position == null)
                return Status("INVALID_REQUEST", "Invalid request. Missing the 'latlng' parameter.");
            // Google's reverse geocoding gives addresses at the point itself, while this stub
            // gives at most three gazetteer places within 50 km, nearest first, and ZERO_RESULTS
            // beyond that range.
            var near = Places.All.Where(p => p.Position.KmTo(position) <= 50).OrderBy(p => p.Position.KmTo(position)).Take(3).ToList();
            var answer = Status(near.Count > 0 ? "OK" : "ZERO_RESULTS");
            answer["results"] = new JArray(near.Select(p => p.ToGoogleResult(false)));
            return answer;
        }

        /// <summary>Places whose name or address holds the input, nearest the location first; strictbounds keeps those within the radius.</summary>
        private static JObject Autocomplete(string input, Geo location, string radius, bool strict)
        {
            if (string.IsNullOrWhiteSpace(input))
                return Status("INVALID_REQUEST", "Invalid request. Missing the 'input' parameter.");
            double km = double.TryParse(radius, NumberStyles.Float, CultureInfo.InvariantCulture, out double metres) ? metres / 1000 : double.MaxValue;
            // Matching is a plain substring search over name and address, capped at five
            // predictions, and no API key is asked for, unlike Google, which refuses requests
            // without a key.
            var found = Places.Search(input, location).Where(p => !strict || location == null || p.Position.KmTo(location) <= km).Take(5).ToList();
            var answer = Status(found.Count > 0 ? "OK" : "ZERO_RESULTS");
            answer["predictions"] = new JArray(found.Select(p => new JObject
            {
                ["place_id"] = p.GooglePlaceId, ["description"] = p.Name + ", " + p.FormattedAddress,
                ["structured_formatting"] = new JObject { ["main_text"] = p.Name, ["secondary_text"] = p.FormattedAddress }
            }));
            return answer;
        }

        private static JObject Details(string placeId)
        {
            if (string.IsNullOrWhiteSpace(placeId))
                return Status("INVALID_REQUEST", "Invalid request. Missing the 'placeid' parameter.");
            var place = Places.ById(placeId);
            if (place == null)
                return Status("NOT_FOUND", "The place_id was not found.");
            var answer = Status("OK");
            answer["result"] = place.ToGoogleResult(true);
            return answer;
        }

        /// <summary>A "lat,lng" parameter, or the first place matching a text one.</summary>
        private static Geo Point(string text) => Geo.Parse(text) ?? Places.Search(text).FirstOrDefault()?.Position;

        /// <summary>
        /// Checks a signed request of our client id: HMAC-SHA1 of the path and query before
        /// "&amp;signature=", keyed with the configuration's GooglePrivateKey, URL-safe Base64.
        /// Unsigned requests and other clients pass.
        /// </summary>
        private bool Signed(string path, string rawQuery, string client)
        {
            int at = rawQuery?.IndexOf("&signature=", StringComparison.Ordinal) ?? -1;
            // Requests without a signature, or from any other client id, are accepted here,
            // whereas Google rejects client-id requests whose signature is missing or wrong.
            if (client != _server.GoogleClientId || at < 0)
                return true;
            byte[] key = Convert.FromBase64String(_server.GooglePrivateKey.Replace('-', '+').Replace('_', '/'));
            string expected = Convert.ToBase64String(HMACSHA1.HashData(key, Encoding.ASCII.GetBytes(path + rawQuery.Substring(0, at))))
                .Replace('+', '-').Replace('/', '_');
            return expected == Uri.UnescapeDataString(rawQuery.Substring(at + "&signature=".Length).Split('&')[0]);
        }

        /// <summary>One route of one leg in a straight line, driven at 30 km/h.</summary>
        private static JObject Directions(Geo origin, Geo destination)
        {
            if (origin == null || destination == null)
                return Status("INVALID_REQUEST", "Invalid request. Missing the 'origin' or 'destination' parameter.");
            // The route is the great-circle line rather than roads, timed at 30 km/h (30 / 3.6 ≈
            // 8.33 m/s), so 5 km gives 600 seconds, shown as "10 mins".
            int metres = (int)Math.Round(origin.KmTo(destination) * 1000), seconds = (int)Math.Round(metres / (30 / 3.6));
            JObject Location(Geo g) => new JObject { ["lat"] = g.Lat, ["lng"] = g.Lng };
            var distance = new JObject { ["text"] = (metres / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + " km", ["value"] = metres };
            var duration = new JObject { ["text"] = Math.Max(1, (int)Math.Round(seconds / 60.0)) + " mins", ["value"] = seconds };
            string points = Polyline(origin, destination);
            string from = Places.Nearest(origin).FormattedAddress, to = Places.Nearest(destination).FormattedAddress;
            var leg = new JObject
            {
                ["distance"] = distance, ["duration"] = duration, ["start_address"] = from, ["end_address"] = to,
                ["start_location"] = Location(origin), ["end_location"] = Location(destination),
                ["steps"] = new JArray(new JObject
                {
                    ["distance"] = distance, ["duration"] = duration, ["start_location"] = Location(origin), ["end_location"] = Location(destination),
                    ["html_instructions"] = "Head to <b>" + to + "</b>", ["polyline"] = new JObject { ["points"] = points },
                    ["encoded_lat_lngs"] = points, ["travel_mode"] = "DRIVING"
                })
            };
            var answer = Status("OK");
            answer["routes"] = new JArray(new JObject
            {
                ["summary"] = "Direct", ["legs"] = new JArray(leg), ["overview_polyline"] = new JObject { ["points"] = points },
                ["bounds"] = new JObject
                {
                    ["northeast"] = Location(new Geo(Math.Max(origin.Lat, destination.Lat), Math.Max(origin.Lng, destination.Lng))),
                    ["southwest"] = Location(new Geo(Math.Min(origin.Lat, destination.Lat), Math.Min(origin.Lng, destination.Lng)))
                },
                ["copyrights"] = "Server stand-in", ["warnings"] = new JArray(), ["waypoint_order"] = new JArray()
            });
            return answer;
        }

        /// <summary>Google's encoded polyline: each coordinate ×1e5, as a delta from the last, zig-zag signed, in 5-bit groups + 63.</summary>
        public static string Polyline(params Geo[] points)
        {
            var text = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            void Encode(long delta)
            {
                long value = delta < 0 ? ~(delta << 1) : delta << 1;
                for (; value >= 0x20; value >>= 5)
                    text.Append((char)((0x20 | (value & 0x1f)) + 63));
                text.Append((char)(value + 63));
            }
            foreach (var point in points)
            {
                long lat = (long)Math.Round(point.Lat * 1e5), lng = (long)Math.Round(point.Lng * 1e5);
                Encode(lat - lastLat);
                Encode(lng - lastLng);
                (lastLat, lastLng) = (lat, lng);
            }
            return text.ToString();
        }

        /// <summary>New York's zone in the eastern United States, elsewhere the whole-hour zone of the longitude.</summary>
        private static JObject TimeZone(Geo position, string timestamp)
        {
            if (position == null || !long.TryParse(timestamp, out long seconds))
                return Status("INVALID_REQUEST", "Invalid request. Missing the 'location' or 'timestamp' parameter.");
            int hours = (int)Math.Round(position.Lng / 15);
            // The zone comes from longitude bands and one box around the eastern United States,
            // not from real zone borders as in Google's service; the Etc/GMT sign is inverted by
            // convention, so longitude 75 gives "Etc/GMT-5".
            string id = position.Lat is > 24 and < 50 && position.Lng is > -85 and < -66 ? "America/New_York"
                : hours == 0 ? "Etc/GMT" : "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours);
            var instant = DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
            var answer = Status("OK");
            answer["timeZoneId"] = id;
            if (TimeZoneInfo.TryFindSystemTimeZoneById(id, out var zone))
            {
                bool summer = zone.IsDaylightSavingTime(instant);
                answer["rawOffset"] = (int)zone.BaseUtcOffset.TotalSeconds;
                answer["dstOffset"] = (int)(zone.GetUtcOffset(instant) - zone.BaseUtcOffset).TotalSeconds;
                answer["timeZoneName"] = summer ? zone.DaylightName : zone.StandardName;
            }
            else
            {
                answer["rawOffset"] = hours * 3600;
                answer["dstOffset"] = 0;
                answer["timeZoneName"] = id;
            }
            return answer;
        }
    }
}
