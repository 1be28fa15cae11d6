// Stand-in data for the address services: the gazetteer (places.csv), the home and roaming service
// areas, distances, and a place written as the app's Address and as a Google result.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>A position in degrees.</summary>
    public sealed record Geo(double Lat, double Lng)
    {
        /// <summary>The GEOLocation of a JSON object, or null when missing or not a real position.</summary>
        public static Geo Of(JToken location)
        {
            if (location is not JObject o || o["Latitude"]?.Type is not (JTokenType.Float or JTokenType.Integer) ||
                o["Longitude"]?.Type is not (JTokenType.Float or JTokenType.Integer))
                return null;
            double lat = (double)o["Latitude"], lng = (double)o["Longitude"];
            return Math.Abs(lat) > 90 || Math.Abs(lng) > 180 || (lat == -180 && lng == -180) ? null : new Geo(lat, lng);
        }

        /// <summary>"lat,lng" as Google parameters write it.</summary>
        public static Geo Parse(string text)
        {
            string[] parts = (text ?? "").Split(',');
            return parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat) &&
                   double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng)
                ? new Geo(lat, lng)
                : null;
        }

        public JObject ToJson() => new JObject { ["Latitude"] = Lat, ["Longitude"] = Lng };

        /// <summary>Great-circle distance in kilometres.</summary>
        public double KmTo(Geo other)
        {
            double rad = Math.PI / 180, dLat = (other.Lat - Lat) * rad, dLng = (other.Lng - Lng) * rad;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Lat * rad) * Math.Cos(other.Lat * rad) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>The point a fraction of the way to another.</summary>
        public Geo Toward(Geo other, double fraction)
        {
            fraction = Math.Clamp(fraction, 0, 1);
            return new Geo(Lat + (other.Lat - Lat) * fraction, Lng + (other.Lng - Lng) * fraction);
        }
    }

    /// <summary>A system's service area: the home system (Philadelphia) or the roaming one (New York).</summary>
    public sealed class Area
    {
        public string Name, SystemID, Prefix, Currency = "USD", CurrencySymbol = "$", TimeZoneID = "America/New_York";
        public Geo[] Boundary;

        public static readonly Area Home = new Area
        {
            Name = "Philadelphia", SystemID = "ATP", Prefix = "home",
            Boundary = new[] { new Geo(40.140, -75.290), new Geo(40.140, -74.955), new Geo(39.990, -74.955), new Geo(39.860, -75.120), new Geo(39.860, -75.290) }
        };

        public static readonly Area Roaming = new Area
        {
            Name = "New York", SystemID = "NYC", Prefix = "roaming",
            Boundary = new[] { new Geo(40.920, -74.060), new Geo(40.920, -73.700), new Geo(40.550, -73.700), new Geo(40.550, -74.060) }
        };

        /// <summary>The area a position lies in, or null.</summary>
        public static Area Of(Geo position) => position == null ? null : Home.Contains(position) ? Home : Roaming.Contains(position) ? Roaming : null;

        /// <summary>Even-odd ray test against the boundary.</summary>
        public bool Contains(Geo p)
        {
            bool inside = false;
            for (int i = 0, j = Boundary.Length - 1; i < Boundary.Length; j = i++)
            {
                Geo a = Boundary[i], b = Boundary[j];
                if ((a.Lat > p.Lat) != (b.Lat > p.Lat) && p.Lng < (b.Lng - a.Lng) * (p.Lat - a.Lat) / (b.Lat - a.Lat) + a.Lng)
                    inside = !inside;
            }
            return inside;
        }

        public JArray BoundaryJson() => new JArray(Boundary.Select(g => g.ToJson()));
    }

    /// <summary>One place of the gazetteer.</summary>
    public sealed class Place
    {
        public int Id;
        public string Kind, Name, Number, Street, Locality, County, State, StateCode, PostCode;
        public Geo Position;

        public string StreetLine => (Number + " " + Street).Trim();

        /// <summary>Google's formatted address of the place, e.g. "2600 Benjamin Franklin Pkwy, Philadelphia, PA 19130, USA".</summary>
        public string FormattedAddress => $"{StreetLine}, {Locality}, {StateCode} {PostCode}, USA";

        public string GooglePlaceId => "gz" + Id;

        /// <summary>The place as the app's Address.</summary>
        public JObject ToAddress()
        {
            var address = new JObject
            {
                ["Place"] = Name, ["Number"] = Number, ["StreetName"] = Street, ["Locality1"] = Locality,
                ["AdminLevel1"] = StateCode, ["AdminLevel2"] = County, ["Country"] = "USA", ["PostCode"] = PostCode,
                ["FullTextAddress"] = $"{Name}, {StreetLine}, {Locality} {StateCode} {PostCode}",
                ["GEOLocation"] = Position.ToJson(), ["IsAirport"] = Kind == "airport"
            };
            var fields = DataFields();
            if (fields.Count > 0)
                address["DataFields"] = fields;
            return address;
        }

        /// <summary>The details a booking to the place asks for (DataField: Description, IsMandatory, DataType 0 = text).</summary>
        public JArray DataFields()
        {
            string[] names = Kind switch
            {
                "airport" => new[] { "Flight number*", "Terminal" },
                "hotel" => new[] { "Room number" },
                "hospital" => new[] { "Ward*" },
                _ => new string[0]
            };
            return new JArray(names.Select(n => new JObject
            {
                ["Description"] = n.TrimEnd('*'), ["IsMandatory"] = n.EndsWith("*"), ["DataType"] = 0, ["FieldContent"] = ""
            }));
        }

        /// <summary>The place as a Google geocoding or details result.</summary>
        public JObject ToGoogleResult(bool withName)
        {
            JObject Part(string longName, string shortName, params string[] types) =>
                new JObject { ["long_name"] = longName, ["short_name"] = shortName, ["types"] = new JArray(types) };
            var parts = new JArray { Part(Name, Name, "premise", "point_of_interest", "establishment") };
            if (!string.IsNullOrEmpty(Number))
                parts.Add(Part(Number, Number, "street_number"));
            parts.Add(Part(Street, Street, "route"));
            parts.Add(Part(Locality, Locality, "locality", "political"));
            parts.Add(Part(County, County, "administrative_area_level_2", "political"));
            parts.Add(Part(State, StateCode, "administrative_area_level_1", "political"));
            parts.Add(Part("United States", "US", "country", "political"));
            parts.Add(Part(PostCode, PostCode, "postal_code"));
            var result = new JObject
            {
                ["place_id"] = GooglePlaceId,
                ["formatted_address"] = FormattedAddress,
                ["geometry"] = new JObject { ["location"] = new JObject { ["lat"] = Position.Lat, ["lng"] = Position.Lng } },
                ["address_components"] = parts
            };
            if (withName)
                result["name"] = Name;
            return result;
        }
    }

    /// <summary>The gazetteer, read once from the embedded places.csv.</summary>
    public static class Places
    {
        public static readonly IReadOnlyList<Place> All = Load();

        private static List<Place> Load()
        {
            using var stream = typeof(Places).Assembly.GetManifestResourceStream("places.csv");
            using var reader = new StreamReader(stream);
            var places = new List<Place>();
            for (string line; (line = reader.ReadLine()) != null;)
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split(';');
                places.Add(new Place
                {
                    Id = int.Parse(f[0]), Kind = f[1], Name = f[2], Number = f[3], Street = f[4], Locality = f[5], County = f[6],
                    State = f[7], StateCode = f[8], PostCode = f[9],
                    Position = new Geo(double.Parse(f[10], CultureInfo.InvariantCulture), double.Parse(f[11], CultureInfo.InvariantCulture))
                });
            }
            return places;
        }

        public static Place Nearest(Geo position) => All.OrderBy(p => p.Position.KmTo(position)).First();

        public static Place ById(string id) => All.FirstOrDefault(p => p.GooglePlaceId == id || p.Id.ToString() == id);

        /// <summary>Places whose name or address holds the text (case ignored), nearest first when a position is given.</summary>
        public static IEnumerable<Place> Search(string text, Geo near = null)
        {
            text = (text ?? "").Trim();
            var found = All.Where(p => text.Length > 0 &&
                (p.Name + " " + p.FormattedAddress).Contains(text, StringComparison.OrdinalIgnoreCase));
            return near == null ? found : found.OrderBy(p => p.Position.KmTo(near));
        }

        /// <summary>The app's Address.PlaceIDEx of an address: its parts joined by "_" in a fixed order.</summary>
        public static string PlaceIdEx(JObject address)
        {
            string Part(string name) => string.IsNullOrWhiteSpace((string)address[name]) ? "" : (string)address[name];
            return string.Join("_", new[] { "Place", "Unit", "Number", "StreetName", "PostCode", "HouseName", "Locality1", "Locality2",
                "AdminLevel1", "AdminLevel2", "Country", "FullTextAddress" }.Select(Part));
        }
    }
}
