// The server stand-in's state, in memory and readable by tests: customers and their sessions,
// bookings, sent SMS and e-mails, logs, push registrations and pushes, and the payment gateways' tokens.
// With a data folder (the Device's DEVICE_DATA) it is kept in a file there between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>The server's clock: real time plus whatever a test has advanced it by.</summary>
    public sealed class ServerClock
    {
        [JsonProperty]
        private TimeSpan _offset;

        public DateTime Now => DateTime.UtcNow + _offset;

        public void Advance(TimeSpan by) => _offset += by;
    }

    public sealed class Customer
    {
        public string CustomerID, FirstName, LastName, Email, ContactNumber, ContactISDCode, ContactISOCode, Password;
        public bool IsOpenAuthCustomer, IsVerified;
        public string OAuthProviderUserID, VerificationCode, ReferredBy;
        public int OAuthProviderType;
        public DateTime RegisteredUTC;
        public JObject Settings = new JObject { ["EmailOnApproach"] = false, ["SMSOnApproach"] = true, ["SoundOnAccept"] = true, ["SoundOnApproach"] = true };
        public JObject Account;
        public Dictionary<string, JObject> BookingDefaults = new Dictionary<string, JObject>();  // by area prefix
        public List<PromoCode> PromoCodes = new List<PromoCode>();
        public List<JObject> Favourites = new List<JObject>();
        public List<JObject> Cards = new List<JObject>();
        public List<TrackContact> TrackContacts = new List<TrackContact>();

        public string Name => (FirstName + " " + LastName).Trim();

        /// <summary>The mobile number SMS go to: the ISD code and the number, e.g. "+12155551234".</summary>
        public string Mobile => Phone(ContactISDCode, ContactNumber);

        public static string Phone(string isd, string number)
        {
            string digits = new string((number ?? "").Where(char.IsDigit).ToArray()).TrimStart('0');
            string code = new string((isd ?? "").Where(char.IsDigit).ToArray());
            return (number ?? "").TrimStart().StartsWith("+") || code.Length == 0 ? "+" + digits : "+" + code + digits;
        }

        /// <summary>The code friends register with to credit this customer.</summary>
        public string ShareCode => "WR" + CustomerID;
    }

    /// <summary>A promotion code a customer holds; Used once a booking has taken it.</summary>
    public sealed class PromoCode
    {
        public string Identifier, Code, Detail;
        public decimal Amount;
        public DateTime ExpiryUTC;
        public bool Used;
    }

    public sealed class TrackContact
    {
        public int ID, PIN, FailedDeleteAttempt;
        public string Mobile;
    }

    public sealed class SplitShare
    {
        public string Token, Mobile, UserID, UserName;
        public int RequestStatus;  // SplitPaymentRequestStatusType: 0 Unknown, 1 Accepted, 2 Rejected
        public decimal AuthorisedAmount;
    }

    /// <summary>A booking; its status follows from the clock (see BookingApi.Progress).</summary>
    public sealed class Booking
    {
        public string Id, CustomerID, SystemID, UrlId, FleetID, CarTypeID, PromoCode, RatingComments, RCCISecurityCode;
        public bool IsRoaming, ApproachNoticeSent, ReceiptSent;
        public JObject Details;  // the BookingDetails the app sent
        public Geo Pickup, Destination;
        public DateTime CreatedUTC, StartUTC;
        public DateTime? RequestedUTC, DispatchedUTC, AcceptedUTC, PickedUpUTC, CompletedUTC, CancelledUTC;
        public int PaymentMethod, Status = 3;  // DispatchStatus: 3 Pending, 4 Dispatched, 5 Accepted, 6 PickedUp, 7 Completed, 9 Cancelled
        public int PushedStatus = 3;  // the status of the last push sent about it
        public int? Rating;
        public Vehicle Vehicle;
        public Geo VehicleStart;
        public decimal Fare, PromoAmount, CancellationFee;
        public List<SplitShare> Splits = new List<SplitShare>();
        public List<string> Trackers = new List<string>();
    }

    public sealed class SentMessage
    {
        public DateTime TimeUTC;
        public string Kind, To, Subject, Text;  // Kind: "SMS" or "Email"

        public override string ToString() => $"{Kind} to {To}: {(Subject == null ? "" : Subject + " - ")}{Text}";
    }

    public sealed class LogEntry
    {
        public DateTime TimeUTC;
        public string DeviceID, CustomerID, BookingIdentifier, Message;
        public int LogType;
    }

    public sealed class PushRegistration
    {
        public string DeviceID, CustomerID, Context;
        public int PushTarget, PushEnvironment;
    }

    /// <summary>A push the server sends through the push service to a registered device: To is its
    /// push token (the registration's Context); Data the message's values ("rd" the details as JSON, "message").</summary>
    public sealed class PushNotification
    {
        public DateTime TimeUTC;
        public string To, CustomerID;
        public Dictionary<string, string> Data;
    }

    /// <summary>A card a payment gateway stand-in has tokenised.</summary>
    public sealed class GatewayToken
    {
        public string Gateway, Token, CustomerRef, CardNumber, Expiry, CardholderName;
    }

    public sealed class ServerState
    {
        /// <summary>How long a session may go unused on the server's clock before it ends.</summary>
        public static readonly TimeSpan SessionTimeout = TimeSpan.FromMinutes(30);

        // The state file: the app's dates stay text as the app wrote them; a car is kept as its identifier.
        private static readonly JsonSerializerSettings FileJson = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            Converters = { new VehicleById() }
        };

        public readonly ServerClock Clock = new ServerClock();
        public readonly List<Customer> Customers = new List<Customer>();
        public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();  // token -> CustomerID
        public readonly Dictionary<string, DateTime> SessionsUsed = new Dictionary<string, DateTime>();  // token -> last use on the clock
        public readonly List<Booking> Bookings = new List<Booking>();
        public readonly List<SentMessage> Messages = new List<SentMessage>();
        public readonly List<LogEntry> Logs = new List<LogEntry>();
        public readonly List<PushRegistration> PushRegistrations = new List<PushRegistration>();
        public readonly List<PushNotification> Pushes = new List<PushNotification>();
        public readonly List<GatewayToken> GatewayTokens = new List<GatewayToken>();
        public readonly Dictionary<string, string> RealexPayers = new Dictionary<string, string>();  // payer ref -> name
        [JsonIgnore]
        public readonly Random Random = new Random();
        public int NextId = 1000, NextBookingId = 100000;

        /// <summary>The operator's setting of the home service's default card gateway, "LORRIRIA" or "REALEX"
        /// (HOME_PAYMENT_GATEWAY when set); roaming cards go through BPoint.</summary>
        [JsonIgnore]
        public string HomePaymentGateway = Environment.GetEnvironmentVariable("HOME_PAYMENT_GATEWAY") ?? "LORRIRIA";

        // The server handles each request under lock (State); lock it too when reading the lists while the app runs.
        public SentMessage[] Sms
        {
            get { lock (this) return Messages.Where(m => m.Kind == "SMS").ToArray(); }
        }

        public SentMessage[] Emails
        {
            get { lock (this) return Messages.Where(m => m.Kind == "Email").ToArray(); }
        }

        /// <summary>Forgets every customer, session, booking, message, log and card token (the clock stays).</summary>
        public void Reset()
        {
            lock (this)
            {
                Customers.Clear();
                Sessions.Clear();
                SessionsUsed.Clear();
                Bookings.Clear();
                Messages.Clear();
                Logs.Clear();
                PushRegistrations.Clear();
                Pushes.Clear();
                GatewayTokens.Clear();
                RealexPayers.Clear();
            }
        }

        /// <summary>
        /// The latest message sent to an address, or to a number ending with the digits given (so
        /// "2155551234" finds "+12155551234"), or null.
        /// </summary>
        public SentMessage LastMessageTo(string to)
        {
            string digits = new string((to ?? "").Where(char.IsDigit).ToArray());
            lock (this)
                return Messages.LastOrDefault(m => string.Equals(m.To, to, StringComparison.OrdinalIgnoreCase) ||
                                               (m.Kind == "SMS" && digits.Length >= 6 && m.To.EndsWith(digits.TrimStart('0'))));
        }

        public Customer CustomerById(string id) => Customers.FirstOrDefault(c => c.CustomerID == id);

        public Customer CustomerByEmail(string email) =>
            Customers.FirstOrDefault(c => string.Equals(c.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        public Booking BookingById(string id) => Bookings.FirstOrDefault(b => b.Id == id);

        /// <summary>Records (and prints) an SMS or e-mail the server sends.</summary>
        public void Send(string kind, string to, string subject, string text)
        {
            var message = new SentMessage { TimeUTC = Clock.Now, Kind = kind, To = to, Subject = subject, Text = text };
            Messages.Add(message);
            Console.WriteLine("[server] " + message);
        }

        public string NewCode(int digits) => Random.Next((int)Math.Pow(10, digits - 1), (int)Math.Pow(10, digits)).ToString();

        public string NewToken() => Guid.NewGuid().ToString("N");

        /// <summary>The file the state is kept in between runs; null keeps it in memory only.</summary>
        [JsonIgnore]
        public string File { get; private set; }

        /// <summary>The state kept in the file, or a new one that Save will write there.</summary>
        public static ServerState Load(string file)
        {
            var state = new ServerState { File = file };
            if (System.IO.File.Exists(file))
                JsonConvert.PopulateObject(System.IO.File.ReadAllText(file), state, FileJson);
            return state;
        }

        /// <summary>Writes the state to its file, when it has one (call it under lock).</summary>
        public void Save()
        {
            if (File != null)
                System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(this, FileJson));
        }

        /// <summary>A booking's car is one of the operator's (ServerData.Vehicles): the file names it.</summary>
        private sealed class VehicleById : JsonConverter<Vehicle>
        {
            public override void WriteJson(JsonWriter writer, Vehicle value, JsonSerializer serializer) => writer.WriteValue(value.Identifier);

            public override Vehicle ReadJson(JsonReader reader, Type objectType, Vehicle existingValue, bool hasExistingValue, JsonSerializer serializer) =>
                ServerData.Vehicles.FirstOrDefault(v => v.Identifier == (string)reader.Value);
        }
    }
}
