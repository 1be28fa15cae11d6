/*
 * Maps a Google Directions JSON response onto classes for Newtonsoft.Json, from status and routes
 * down to legs, steps and lat/lng points. Each class marks deserialization errors as handled, so a
 * malformed value is skipped and the rest of the object still loads. RouteLeg also joins the
 * points of its steps into one encoded polyline and caches that string.
 */
using Android.Gms.Maps.Model;

using Com.Google.Maps.Android;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Networking.RoutingService.Google {
    public class GoogleDirectionsResult {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "routes")]
        public Routes[] Routes { get; set; }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            // Setting Handled lets Json.NET continue past a failing member. That member keeps its
            // default, so Status or Routes may be null afterwards.
            errorContext.Handled = true;
        }
    }

    public class Routes {
        /// <summary>
        /// The route's overview polyline, stored as returned, already encoded.
        /// </summary>
        [JsonProperty(PropertyName = "overview_polyline")]
        public RoutePolyLine PolyLine { get; set; }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            errorContext.Handled = true;
        }
    }

    public class RoutePolyLine {
        [JsonProperty(PropertyName = "points")]
        public string Points { get; set; }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            errorContext.Handled = true;
        }
    }

    public class RouteLeg {
        [JsonProperty(PropertyName = "steps")]
        public RouteStep[] Steps { get; set; }

        [JsonProperty(PropertyName = "distance")]
        public RouteTextValue Distance { get; set; }

        [JsonProperty(PropertyName = "duration")]
        public RouteTextValue Duration { get; set; }

        /// <summary>
        /// Holds the result of the PolyLine getter and stays null until the first read.
        /// </summary>
        private string _polyline = null;
        public string PolyLine {
            get {
                // An empty or whitespace value counts as not built, so a leg without steps works
                // out its empty result again on every read.
                if(!string.IsNullOrWhiteSpace(_polyline))
                    return _polyline;
                else {
                    if(Steps != null && Steps.Length > 0) {
                        // Trace for steps s1 and s2: s1 start, s1 decoded points, s1 end, s2
                        // decoded points, s2 end. Only the first step adds its start point.
                        List<RouteLocation> routeLocs = new List<RouteLocation>();
                        foreach(RouteStep step in Steps) {
                            if(!routeLocs.Any())
                                routeLocs.Add(step.StartLocation);

                            if(!string.IsNullOrWhiteSpace(step.EncodedLatLngs)) {
                                // PolyUtil.Decode turns the encoded string into LatLng points.
                                // These are copied into RouteLocation so that one list holds every
                                // point.
                                IList<LatLng> decodedLatLngs = PolyUtil.Decode(step.EncodedLatLngs);
                                if(decodedLatLngs?.Count > 0)
                                    routeLocs.AddRange(decodedLatLngs.Select(latLng => new RouteLocation { Latitude = latLng.Latitude, Longitude = latLng.Longitude }));
                            }

                            routeLocs.Add(step.EndLocation);
                        }

                        // The collected points go to Utils.Utils.Instance.Encode, and the returned
                        // string is kept so later reads skip the rebuild.
                        _polyline = routeLocs.Any() ? Utils.Utils.Instance.Encode(routeLocs) : "";
                        return _polyline;
                    } else {
                        _polyline = "";
                        return _polyline;
                    }
                }
            }
        }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            errorContext.Handled = true;
        }
    }

    public class RouteStep {
        [JsonProperty(PropertyName = "start_location")]
        public RouteLocation StartLocation { get; set; }

        [JsonProperty(PropertyName = "end_location")]
        public RouteLocation EndLocation { get; set; }

        [JsonProperty(PropertyName = "encoded_lat_lngs")]
        public string EncodedLatLngs { get; set; }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            errorContext.Handled = true;
        }
    }

    public class RouteTextValue {
        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "value")]
        public int Value { get; set; }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            errorContext.Handled = true;
        }
    }

    public class RouteLocation {
        [JsonProperty(PropertyName = "lat")]
        public double Latitude { get; set; }

        [JsonProperty(PropertyName = "lng")]
        public double Longitude { get; set; }

        [OnError]
        internal void OnError(System.Runtime.Serialization.StreamingContext context, ErrorContext errorContext) {
            errorContext.Handled = true;
        }
    }
}
