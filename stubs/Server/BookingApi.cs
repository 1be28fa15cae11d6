// Stand-in for the booking web API: "{prefix}/{SystemGroup}/api/{Controller}/[{id}/]{Method}" with
// the {Header, Data} envelope. This file routes a call to its handler (BookingApi.*.cs) and writes
// the {Header: {ErrorCode, ErrorText, Messages}, Data} answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>A refused call: ErrorCode (WebAPIResultCode: 1 Error, 2 InvalidSessionToken, 3 InvalidOpenAuthUser, 4 AccountExternalVerificationFailed) and text.</summary>
    internal sealed class ApiError : Exception
    {
        public readonly int Code;

        public ApiError(string text, int code = 1) : base(text) => Code = code;
    }

    /// <summary>One call: its Data, the booking id of the path, the customer of the session token.</summary>
    internal sealed class ApiCall
    {
        public JToken Data;
        public JObject Header;
        public string Id, Prefix, DeviceId;
        public Customer Customer;
        public readonly List<string> Messages = new List<string>();

        public JObject D => Data as JObject ?? new JObject();

        /// <summary>The area of the host the call was sent to: "/roaming/..." is the roaming host, anything else the home one.</summary>
        public Area HostArea => string.Equals(Prefix, Area.Roaming.Prefix, StringComparison.OrdinalIgnoreCase) ? Area.Roaming : Area.Home;

        public string Str(string name) => Text(D[name]);

        public static string Text(JToken token) => token == null || token.Type == JTokenType.Null ? null : token.ToString();
    }

    internal sealed partial class BookingApi
    {
        private static readonly JsonSerializerSettings Json = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            NullValueHandling = NullValueHandling.Ignore
        };

        private readonly StubServer _server;
        private readonly Dictionary<string, Func<ApiCall, object>> _handlers = new Dictionary<string, Func<ApiCall, object>>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _open = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public BookingApi(StubServer server)
        {
            _server = server;
            MapSession();
            MapBookings();
            MapCustomerData();
        }

        private ServerState St => _server.State;

        private DateTime Now => St.Clock.Now;

        /// <summary>Registers a handler; open ones answer without a session token.</summary>
        private void On(string route, Func<ApiCall, object> handler, bool open = false)
        {
            _handlers[route] = handler;
            if (open)
                _open.Add(route);
        }

        public Reply Handle(string path, string body)
        {
            string[] segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            int api = Array.FindIndex(segments, s => s.Equals("api", StringComparison.OrdinalIgnoreCase));
            int rest = api < 0 ? 0 : segments.Length - api - 1;
            string route = rest < 2 || rest > 3 ? null : segments[api + 1] + "/" + segments[^1];
            if (route == null || !_handlers.TryGetValue(route, out var handler))
                return Reply.Text(404, "text/plain", "No such request: " + path);

            var request = string.IsNullOrWhiteSpace(body) ? new JObject() : Parse(body);
            var header = request["Header"] as JObject ?? new JObject();
            var call = new ApiCall
            {
                Data = request["Data"],
                Header = header,
                Id = rest == 3 ? segments[api + 2] : null,
                Prefix = api >= 2 ? segments[0] : null,
                DeviceId = ApiCall.Text(header["DeviceID"])
            };
            string token = ApiCall.Text(header["LoginSessionToken"]);
            // A session unused for SessionTimeout has ended: the call is answered as one of an unknown session.
            if (token != null && St.SessionsUsed.TryGetValue(token, out DateTime used) && Now - used > ServerState.SessionTimeout)
            {
                St.Sessions.Remove(token);
                St.SessionsUsed.Remove(token);
            }
            if (token != null && St.Sessions.TryGetValue(token, out string customerId))
            {
                call.Customer = St.CustomerById(customerId);
                St.SessionsUsed[token] = Now;
            }

            try
            {
                if (call.Customer == null && !_open.Contains(route))
                    throw new ApiError("Your session has expired. Please log in again.", 2);
                object data = handler(call);
                return data is byte[] image ? new Reply(200, "image/png", image)
                    : data as Reply ?? Envelope(0, null, call.Messages, data ?? new JObject());
            }
            catch (ApiError error)
            {
                return Envelope(error.Code, error.Message, call.Messages, null);
            }
        }

        private static Reply Envelope(int code, string text, List<string> messages, object data)
        {
            var envelope = new JObject
            {
                ["Header"] = new JObject { ["ErrorCode"] = code, ["ErrorText"] = text, ["Messages"] = new JArray(messages) },
                ["Data"] = data == null ? null : JToken.FromObject(data, JsonSerializer.Create(Json))
            };
            return Reply.Text(200, "application/json", JsonConvert.SerializeObject(envelope, Json));
        }

        /// <summary>The request body; dates stay text, as the app wrote them.</summary>
        private static JObject Parse(string body)
        {
            using var reader = new JsonTextReader(new System.IO.StringReader(body)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }

        /// <summary>A DataStampedResponse: the stamp is a hash of the data; InSync is 1 (Yes) when the app sent that stamp.</summary>
        private static JObject Stamped(JToken data, string sentStamp)
        {
            string stamp = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(data?.ToString(Formatting.None) ?? "null"))).Substring(0, 16);
            return new JObject { ["InSync"] = sentStamp == stamp ? 1 : 0, ["DataStamp"] = stamp, ["Data"] = data };
        }

        /// <summary>A date the app sent: "/Date(ms)/" (Microsoft format) or ISO text.</summary>
        private static DateTime? Date(JToken token)
        {
            string text = ApiCall.Text(token);
            if (string.IsNullOrEmpty(text))
                return null;
            if (text.StartsWith("/Date("))
            {
                string ms = new string(text.Substring(6).TakeWhile((ch, i) => char.IsDigit(ch) || (ch == '-' && i == 0)).ToArray());
                return DateTime.UnixEpoch.AddMilliseconds(long.Parse(ms, CultureInfo.InvariantCulture));
            }
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime date) ? date : null;
        }

        private static string Money(decimal amount) => "$" + amount.ToString("0.00", CultureInfo.InvariantCulture);

        private static Exception Refuse(string text, int code = 1) => new ApiError(text, code);
    }
}
