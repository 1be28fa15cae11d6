// Stand-in for the booking web API, part 1: app and host configuration, service details,
// registration with SMS verification, login and sessions, customer details, defaults and accounts.
using System;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal sealed partial class BookingApi
    {
        private string HomeUrl => _server.BaseUrl + Area.Home.Prefix;

        private string RoamingUrl => _server.BaseUrl + Area.Roaming.Prefix;

        private void MapSession()
        {
            On("Startup/GetConfiguration", Configuration, open: true);
            On("Host/GetHostDetails", HostDetails, open: true);
            On("CustomerApp/Service", ServiceDetails, open: true);
            On("CustomerApp/Log", Log, open: true);
            On("AppSession/ConfigurePushNotifications", ConfigurePush, open: true);
            On("AppSession/Login", Login, open: true);
            On("AppSession/OpenAuthLogin", OpenAuthLogin, open: true);
            On("AppSession/Logout", Logout, open: true);
            On("AppSession/SendForgottenPasswordEmail", ForgottenPassword, open: true);
            On("AppSession/ChangePassword", ChangePassword);
            On("AppSession/GetHostConfiguration", c => new JObject
            {
                ["HostSettings"] = new JObject
                {
                    ["ShowAccountBookingOption"] = true, ["CallOnApproachEnabled"] = true, ["SMSOnApproachEnabled"] = true,
                    ["CCPaymentGatewayEnabled"] = true, ["PreAuthoriseCreditCard"] = false, ["PromotionCodesEnabled"] = true,
                    ["PaybackCreditStatusUpdateInterval"] = 300, ["PushNotificationEnabled"] = true, ["CallDriverEnabled"] = true,
                    ["SMSDriverEnabled"] = true, ["PreferredDriverEnabled"] = true
                },
                ["Fleets"] = Stamped(ServerData.FleetDetails(c.HostArea), c.Str("FleetsDataStamp"))
            });
            On("AppSession/GetRemarks", c => new JObject { ["Remarks"] = Stamped(ServerData.Remarks(), c.Str("DataStamp")) });
            On("AppSession/GetShareAppDetails", c => new JObject
            {
                ["AppLinksPageUrl"] = _server.BaseUrl + "app", ["AppIconLink"] = _server.BaseUrl + "app/icon.png",
                ["SMSText"] = $"Ride with WelraRen! Register with my code {c.Customer.ShareCode} for {Money(ServerData.ReferralAmount)} off your first ride.",
                ["EmailText"] = $"Hi, I use WelraRen to book taxis in {Area.Home.Name}. Register with my code {c.Customer.ShareCode} for {Money(ServerData.ReferralAmount)} off.",
                ["FaceBookText"] = $"Book a WelraRen taxi with code {c.Customer.ShareCode}.", ["TwitterText"] = $"#WelraRen code {c.Customer.ShareCode}",
                ["ShareTextTitle"] = "Share WelraRen", ["ShareTextBody"] = $"Friends who register with your code {c.Customer.ShareCode} get {Money(ServerData.ReferralAmount)} off, and so do you.",
                ["SharePromoCode"] = c.Customer.ShareCode
            });
            On("Registration/RegisterCustomer", Register, open: true);
            On("Registration/ResendVerification", c =>
            {
                var customer = St.CustomerByEmail(c.Str("Email")) ?? throw Refuse("No registration uses that email address.");
                if (customer.IsVerified)
                    throw Refuse("This account is already verified.");
                SendVerificationCode(customer);
                return new JObject();
            }, open: true);
            On("Registration/VerifyCustomer", c =>
            {
                var customer = St.CustomerByEmail(c.Str("Email")) ?? throw Refuse("No registration uses that email address.");
                if (!customer.IsVerified && (customer.VerificationCode == null || customer.VerificationCode != c.Str("EnteredVerificationText")?.Trim()))
                    throw Refuse("The verification code is incorrect.");
                if (!customer.IsVerified)
                    St.Send("Email", customer.Email, "Welcome to WelraRen", $"Hello {customer.FirstName}, your WelraRen account is ready.");
                customer.IsVerified = true;
                customer.VerificationCode = null;
                return new JObject { ["Message"] = "Thank you, your mobile number is verified.", ["Customer"] = CustomerJson(customer) };
            }, open: true);
            On("Registration/CancelRegistration", c =>
            {
                var customer = St.CustomerById(c.Str("UserID"));
                bool cancel = customer != null && !customer.IsVerified && string.Equals(customer.Email, c.Str("Email"), StringComparison.OrdinalIgnoreCase);
                if (cancel)
                {
                    St.Customers.Remove(customer);
                    foreach (string token in St.Sessions.Where(s => s.Value == customer.CustomerID).Select(s => s.Key).ToList())
                        St.Sessions.Remove(token);
                }
                return new JObject { ["Cancelled"] = cancel };
            }, open: true);
            On("Customer/GetBookingDefaults", c => new JObject { ["BookingDefaults"] = Defaults(c.Customer, c.HostArea) });
            On("Customer/ChangeDefaults", ChangeDefaults);
            On("Customer/ChangeDetails", ChangeDetails);
            On("Customer/GetAccountDetails", c => new JObject { ["Account"] = c.Customer.Account });
            On("Account/Authenticate", c => new JObject { ["Authenticated"] = FindAccount(c.D["Account"] as JObject) != null });
            On("Account/GetRequiredDetails", c =>
            {
                string number = ApiCall.Text(c.D["Account"]?["AccountNumber"]);
                var account = ServerData.Accounts.FirstOrDefault(a => a.Number == number?.Trim()) ?? throw Refuse($"Account {number} was not found.");
                return new JObject
                {
                    ["AccountPinRequired"] = true, ["UserNumberRequired"] = account.UserNumber != null, ["UserPinRequired"] = account.UserPin != null,
                    ["CostCentreRequired"] = account.CostCentreRequired, ["OrderNumberRequired"] = account.OrderNumberRequired,
                    ["ExternallyVerified"] = false, ["RequiresCoPayment"] = false
                };
            });
            On("Account/UpdateAccountDetails", c => new JObject { ["Account"] = c.Customer.Account = AccountJson(c.D["Account"] as JObject) });
            On("ServiceProvider/GetServiceProviderDetails", c => new JObject
            {
                ["ServiceProviders"] = Stamped(ServerData.ServiceProviders(c.HostArea), c.Str("DataStamp"))
            });
        }

        private object Configuration(ApiCall c) => new JObject
        {
            ["FacebookLoginEnabled"] = true,
            ["Disclaimer"] = Stamped("Fares shown before a trip are estimates; the meter decides the fare.", c.Str("DisclaimerDataStamp")),
            ["TermsAndConditions"] = Stamped("By booking with WelraRen you agree to pay the metered fare and any tolls of your trip.", c.Str("TermsAndConditionsDataStamp")),
            ["DefaultHomeScreenZoomLevel"] = 15, ["DefaultBookingAcceptZoomLevel"] = 16, ["PromocodeEnabled"] = true,
            ["TermsAndConditionsUrl"] = _server.BaseUrl + "terms", ["PrivacyPolicyUrl"] = _server.BaseUrl + "privacy", ["ShowConfirmBookingMessage"] = true,
            ["BookingFeatures"] = Stamped(new JArray(new[] { 1, 3, 5, 2, 4, 7, 8 }.Select((type, i) => new JObject { ["BookingFeatureType"] = type, ["Order"] = i + 1 })),
                c.Str("BookingFeaturesDataStamp")),
            ["ForceRateLastCompletedBooking"] = false, ["TipLabel"] = "Tip", ["RequiredAccuracy"] = 100,
            ["DriverRatingFeedbackOptions"] = Stamped(ServerData.Pairs("1", "Clean car", "2", "Friendly driver", "3", "Good route", "4", "Late", "5", "Unsafe driving", "6", "Rude driver"),
                c.Str("DriverRatingFeedbackOptionsDataStamp")),
            ["DriverRatingPromotionOptions"] = Stamped(ServerData.Pairs("1", "Tell me about new offers", "2", "No offers please"),
                c.Str("DriverRatingPromotionOptionsDataStamp")),
            ["CarLabel"] = "Taxi", ["DefaultMapProvider"] = 0, ["DefaultHomePlacesProvider"] = 1, ["DefaultRoamingPlacesProvider"] = 0, ["RoamingEnabled"] = true,
            ["RidePayDisplayText"] = Stamped("Hailed a WelraRen taxi in the street? Enter its number to pay in the app.", c.Str("RidePayDisplayTextDataStamp")),
            ["RidePayEnabled"] = true, ["DisplayDriverPhoto"] = true, ["GoogleClientID"] = _server.GoogleClientId, ["GooglePrivateKey"] = _server.GooglePrivateKey,
            ["MapRoutingEnabled"] = true, ["WidePickupMessage"] = "Your pickup covers a wide area; please add a landmark.",
            ["NearestCarEstimatedKmDistanceMultiplier"] = 2, ["ServiceFeeLink"] = _server.BaseUrl + "fees", ["UrlShortenerAPIKey"] = "",
            ["FieldNameTip"] = "Tip", ["GoogleBrowserAPIKey"] = "stub-browser-key", ["IsSMSVerificationEnabled"] = true, ["RidePayPromocodeEnabled"] = true,
            ["FixedPriceEnabled"] = false, ["PromptUserToChangeToFixedPrice"] = false, ["SplitPayEnabled"] = true, ["TrackLorlaZaEnabled"] = true,
            ["DataFieldsEnabled"] = true, ["ForcedAppUpdateMessage"] = "", ["NewAppUpdateMessage"] = "",
            ["PoorGPSServiceRequestMessage"] = "We cannot find your position accurately; please check the pickup address.",
            ["ParentTrackerPrivacyPolicyEnabled"] = true,
            ["ParentTrackerPrivacyPolicyMessage"] = "Your tracking contacts receive an SMS with the trip details whenever you book."
        };

        private object HostDetails(ApiCall c)
        {
            string system = c.Str("HomeSystemID");
            if (system != null && system != Area.Home.SystemID)
                throw Refuse($"Unknown home system {system}.");
            var position = Geo.Of(c.D["GEOLocation"]);
            var area = Area.Of(position);
            return new JObject
            {
                ["HomeURL"] = HomeUrl, ["HomeCompressionEnabled"] = false, ["RoamingURL"] = RoamingUrl, ["RoamingCompressionEnabled"] = false,
                ["HomeSystemCityName"] = Area.Home.Name, ["IsRoaming"] = area == Area.Roaming, ["IsServiced"] = position == null || area != null,
                ["ServiceFailureMessage"] = position != null && area == null ? "WelraRen does not serve your area yet." : null,
                ["FixedPriceEnabled"] = false, ["HostThresholdKm"] = 100,
                ["HomeSystemBoundaries"] = Stamped(Area.Home.BoundaryJson(), c.Str("HomeSystemBoundariesDataStamp"))
            };
        }

        /// <summary>The service at a pickup: the home host answers for home, another for the area the pickup lies in.</summary>
        private object ServiceDetails(ApiCall c)
        {
            var pickup = Geo.Of(c.D["PickupLocation"]);
            var area = string.Equals(c.Prefix, Area.Home.Prefix, StringComparison.OrdinalIgnoreCase) ? Area.Home : Area.Of(pickup) ?? Area.Roaming;
            bool serviced = pickup != null && area.Contains(pickup);
            return new JObject
            {
                ["HomeURL"] = HomeUrl, ["HomeCompressionEnabled"] = false, ["RoamingURL"] = RoamingUrl, ["RoamingCompressionEnabled"] = false,
                ["HomeSystemCityName"] = Area.Home.Name, ["IsRoaming"] = area == Area.Roaming, ["IsServiced"] = serviced,
                ["ServiceFailureMessage"] = serviced ? null : $"Sorry, there is no WelraRen service at this pickup; we serve {Area.Home.Name} and {Area.Roaming.Name}.",
                ["FixedPriceEnabled"] = false, ["CurrencySymbol"] = area.CurrencySymbol, ["CurrencyCode"] = area.Currency,
                ["RoamingSystemID"] = area == Area.Roaming ? area.SystemID : null, ["TimeZoneID"] = area.TimeZoneID,
                ["BookingFeeRequiredForCashBooking"] = false, ["ServiceFeeLink"] = _server.BaseUrl + "fees", ["FlightOptionEnabled"] = true,
                ["ServiceSettings"] = Stamped(new JObject
                {
                    ["BookingDestinationOptional"] = true, ["FullDestinationRequired"] = false, ["ShowPostCode"] = false,
                    ["ShowTipOption"] = true, ["ShowGuaranteedService"] = true, ["EstimateFareEnabled"] = true
                }, c.Str("ServiceSettingsDataStamp")),
                ["PaymentGateways"] = Stamped(ServerData.PaymentGateways(area, _server.BaseUrl, St.HomePaymentGateway), c.Str("PaymentGatewaysDataStamp")),
                ["FleetSettings"] = Stamped(ServerData.FleetSettings(area), c.Str("FleetSettingsDataStamp")),
                ["RoamingSystemBoundaries"] = Stamped(Area.Roaming.BoundaryJson(), c.Str("RoamingBoundariesDataStamp")),
                ["ServiceAreaBoundaries"] = Stamped(area.BoundaryJson(), c.Str("ServiceAreaBoundaryDataStamp")),
                ["Tips"] = Stamped(ServerData.Tips(), c.Str("TipsDataStamp")),
                ["FareEstimateMeteredDisclaimer"] = Stamped("Metered fare estimate; traffic and tolls may change it.", c.Str("FareEstimateMeteredDisclaimerDataStamp")),
                ["FareEstimateFixedPriceDisclaimer"] = Stamped("A fixed price is the fare you pay.", c.Str("FareEstimateFixedPriceDisclaimerDataStamp"))
            };
        }

        private object Log(ApiCall c)
        {
            St.Logs.Add(new LogEntry
            {
                TimeUTC = Now, DeviceID = c.DeviceId, CustomerID = c.Customer?.CustomerID, BookingIdentifier = c.Str("BookingIdentifier"),
                LogType = (int?)c.D["LogType"] ?? 0, Message = c.Str("Message")
            });
            return new JObject();
        }

        private object ConfigurePush(ApiCall c)
        {
            string context = c.Str("Context");
            St.PushRegistrations.RemoveAll(r => r.Context == context && r.DeviceID == c.DeviceId);
            if (((int?)c.D["Instruction"] ?? 0) == 0)
                St.PushRegistrations.Add(new PushRegistration
                {
                    DeviceID = c.DeviceId, CustomerID = c.Customer?.CustomerID, Context = context,
                    PushTarget = (int?)c.D["PushTarget"] ?? 0, PushEnvironment = (int?)c.D["PushEnvironment"] ?? 0
                });
            return new JObject();
        }

        private object Login(ApiCall c)
        {
            var customer = St.CustomerByEmail(c.Str("UserName"));
            if (customer == null || customer.Password == null || customer.Password != c.Str("Password"))
                throw Refuse("The email address or password is incorrect.");
            return SessionReply(customer);
        }

        /// <summary>Signs in the customer linked to the provider's user id; an unknown one gets InvalidOpenAuthUser (3), so the app registers them.</summary>
        private object OpenAuthLogin(ApiCall c)
        {
            string userId = ApiCall.Text(c.D["Customer"]?["OAuthProviderUserID"]);
            var customer = St.Customers.FirstOrDefault(x => x.IsOpenAuthCustomer && userId != null && x.OAuthProviderUserID == userId)
                           ?? throw Refuse("No WelraRen account is linked to this profile yet.", 3);
            if (!string.IsNullOrWhiteSpace(c.Str("PromoCode")))
                AddPromoCode(c, customer, c.Str("PromoCode"));
            return SessionReply(customer);
        }

        private object Logout(ApiCall c)
        {
            string token = ApiCall.Text(c.Header["LoginSessionToken"]) ?? "";
            St.Sessions.Remove(token);
            St.SessionsUsed.Remove(token);
            return new JObject();
        }

        private JObject SessionReply(Customer customer)
        {
            string token = St.NewToken();
            St.Sessions[token] = customer.CustomerID;
            St.SessionsUsed[token] = Now;
            return new JObject { ["Customer"] = CustomerJson(customer), ["SessionToken"] = token, ["RemoteSettings"] = RemoteSettings() };
        }

        /// <summary>E-mails a temporary password that replaces the forgotten one.</summary>
        private object ForgottenPassword(ApiCall c)
        {
            var customer = St.CustomerByEmail(c.Str("Email")) ?? throw Refuse($"No account uses the email address {c.Str("Email")}.");
            if (customer.Password == null)
                throw Refuse("This account signs in with Facebook.");
            customer.Password = "wr" + St.NewCode(6);
            St.Send("Email", customer.Email, "Your WelraRen password",
                $"Hello {customer.FirstName}, your temporary password is {customer.Password}. Please change it after logging in.");
            return new JObject { ["Message"] = $"We have e-mailed a temporary password to {customer.Email}." };
        }

        private object ChangePassword(ApiCall c)
        {
            var customer = c.Customer;
            if (!string.Equals(customer.Email, c.Str("Username"), StringComparison.OrdinalIgnoreCase))
                throw Refuse("The user name does not match this account.");
            if (customer.Password != c.Str("Password"))
                throw Refuse("The current password is incorrect.");
            if ((c.Str("NewPassword") ?? "").Length < 6)
                throw Refuse("The new password must have at least 6 characters.");
            customer.Password = c.Str("NewPassword");
            return new JObject();
        }

        private object Register(ApiCall c)
        {
            var details = c.D["Customer"] as JObject ?? throw Refuse("The customer details are missing.");
            string email = ApiCall.Text(details["Email"])?.Trim(), password = c.Str("Password");
            bool openAuth = (bool?)details["IsOpenAuthCustomer"] == true;
            if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                throw Refuse("Please enter a valid email address.");
            if (string.IsNullOrWhiteSpace(ApiCall.Text(details["FirstName"])))
                throw Refuse("Please enter your first name.");
            if (string.IsNullOrWhiteSpace(ApiCall.Text(details["ContactNumber"])))
                throw Refuse("Please enter your mobile number.");
            if (!openAuth && (password ?? "").Length < 6)
                throw Refuse("The password must have at least 6 characters.");
            var existing = St.CustomerByEmail(email);
            if (existing?.IsVerified == true)
                throw Refuse($"An account already uses the email address {email}.");
            if (existing != null)
                St.Customers.Remove(existing);  // an unfinished registration starts again

            var customer = new Customer
            {
                CustomerID = (++St.NextId).ToString(), Email = email, Password = openAuth ? null : password, RegisteredUTC = Now, IsOpenAuthCustomer = openAuth,
                OAuthProviderUserID = openAuth ? ApiCall.Text(details["OAuthProviderUserID"]) : null, OAuthProviderType = (int?)details["OAuthProviderType"] ?? 0
            };
            UpdateCustomer(customer, details);
            if (!string.IsNullOrWhiteSpace(c.Str("PromoCode")))
                AddPromoCode(c, customer, c.Str("PromoCode"));
            St.Customers.Add(customer);
            SendVerificationCode(customer);
            c.Messages.Add($"Welcome to WelraRen, {customer.FirstName}! We have sent a verification code to {customer.Mobile}.");

            var reply = SessionReply(customer);
            reply["IsVerificationTextEnabled"] = true;
            reply["TaxiCompany"] = new JObject { ["CompanyName"] = "WelraRen Taxis", ["TelopContactNumber"] = "+12155550100" };
            reply["DefaultPaymentGatewaySettings"] = ServerData.PaymentGateways(Area.Home, _server.BaseUrl, St.HomePaymentGateway).First(g => (bool)g["IsDefault"]);
            reply["PaymentMethods"] = new JArray(1, 2, 3);
            return reply;
        }

        private void SendVerificationCode(Customer customer)
        {
            customer.VerificationCode = St.NewCode(4);
            St.Send("SMS", customer.Mobile, null, $"Your WelraRen verification code is {customer.VerificationCode}");
        }

        private static void UpdateCustomer(Customer customer, JObject details)
        {
            customer.FirstName = ApiCall.Text(details["FirstName"])?.Trim() ?? customer.FirstName;
            customer.LastName = ApiCall.Text(details["LastName"])?.Trim() ?? customer.LastName;
            customer.ContactNumber = ApiCall.Text(details["ContactNumber"])?.Trim() ?? customer.ContactNumber;
            customer.ContactISDCode = ApiCall.Text(details["ContactISDCode"]) ?? customer.ContactISDCode ?? "+1";
            customer.ContactISOCode = ApiCall.Text(details["ContactISOCode"]) ?? customer.ContactISOCode ?? "US";
        }

        private object ChangeDetails(ApiCall c)
        {
            var details = c.D["Customer"] as JObject ?? throw Refuse("The customer details are missing.");
            string email = ApiCall.Text(details["Email"])?.Trim();
            if (!string.IsNullOrEmpty(email))
            {
                if (!email.Contains('@'))
                    throw Refuse("Please enter a valid email address.");
                if (St.CustomerByEmail(email) is Customer other && other != c.Customer)
                    throw Refuse($"An account already uses the email address {email}.");
                c.Customer.Email = email;
            }
            UpdateCustomer(c.Customer, details);
            if (c.D["Settings"] is JObject settings)
                c.Customer.Settings = settings;
            return new JObject { ["Customer"] = CustomerJson(c.Customer) };
        }

        /// <summary>The stored defaults of the area, else its first fleet with that fleet's first car type and payment method, and no tip chosen yet.</summary>
        private JObject Defaults(Customer customer, Area area)
        {
            if (customer.BookingDefaults.TryGetValue(area.Prefix, out var stored))
                return stored;
            var fleet = ServerData.Fleets.First(f => f.Area == area);
            return new JObject
            {
                ["PaymentMethod"] = fleet.Payments[0], ["FleetID"] = fleet.Id, ["CarTypeID"] = fleet.CarTypes[0], ["IsAccountAvailable"] = customer.Account != null,
                ["AllowFreeFormCostCentre"] = true, ["AllowFreeFormRemarks"] = true, ["OrderReferenceNumberRequired"] = false, ["TipID"] = null, ["FareType"] = 0
            };
        }

        private object ChangeDefaults(ApiCall c)
        {
            var defaults = c.D["BookingDefaults"] as JObject ?? throw Refuse("The booking defaults are missing.");
            string fleetId = ApiCall.Text(defaults["FleetID"]), carType = ApiCall.Text(defaults["CarTypeID"]);
            int payment = (int?)defaults["PaymentMethod"] ?? 0;
            var fleet = ServerData.Fleets.FirstOrDefault(f => f.Area == c.HostArea && f.Id == fleetId);
            if (fleetId != null && fleet.Id == null)
                throw Refuse($"Fleet {fleetId} does not serve {c.HostArea.Name}.");
            if (fleet.Id != null && carType != null && !fleet.CarTypes.Contains(carType))
                throw Refuse($"{fleet.Name} has no car type {carType}.");
            if (fleet.Id != null && payment != 0 && !fleet.Payments.Contains(payment))
                throw Refuse($"{fleet.Name} does not take that payment method.");
            if (c.D["Account"] is JObject account)
                c.Customer.Account = AccountJson(account);
            if (payment == 2 && c.Customer.Account == null)
                throw Refuse("Please add a business account first.");
            defaults["IsAccountAvailable"] = c.Customer.Account != null;
            c.Customer.BookingDefaults[c.HostArea.Prefix] = defaults;
            return new JObject { ["BookingDefaults"] = defaults };
        }

        private static BusinessAccount FindAccount(JObject account)
        {
            string Part(string name) => ApiCall.Text(account?[name])?.Trim();
            var found = ServerData.Accounts.FirstOrDefault(a => a.Number == Part("AccountNumber") && a.Pin == Part("AccountPIN"));
            return found != null && (found.UserNumber == null || (found.UserNumber == Part("UserNumber") && found.UserPin == Part("UserPIN"))) ? found : null;
        }

        /// <summary>The account as stored for the customer, once its number and PINs check out.</summary>
        private static JObject AccountJson(JObject account)
        {
            var found = FindAccount(account) ?? throw new ApiError("The account number or PIN is incorrect.");
            var stored = (JObject)account.DeepClone();
            stored["ID"] = "ACC" + found.Number;
            stored["ExternallyVerified"] = false;
            stored["RequiresCoPayment"] = false;
            stored["OrderNumberRequired"] = found.OrderNumberRequired;
            stored["OrderNumberLength"] = found.OrderNumberRequired ? 6 : 0;
            return stored;
        }

        private static JObject CustomerJson(Customer c) => new JObject
        {
            ["CustomerID"] = c.CustomerID, ["FirstName"] = c.FirstName, ["LastName"] = c.LastName, ["Email"] = c.Email, ["ContactNumber"] = c.ContactNumber,
            ["IsOpenAuthCustomer"] = c.IsOpenAuthCustomer, ["OAuthProviderUserID"] = c.OAuthProviderUserID, ["OAuthProviderType"] = c.OAuthProviderType,
            ["ContactISDCode"] = c.ContactISDCode, ["ContactISOCode"] = c.ContactISOCode, ["CreditCardCustomerID"] = "CC" + c.CustomerID,
            ["Settings"] = c.Settings, ["DisplayQuickLocationDeletedMessage"] = false, ["DisplayCarTypeDeletedMessage"] = false,
            ["IsVerified"] = c.IsVerified, ["IsActive"] = true, ["ShowRoamingInformation"] = true, ["IsDebugModeActive"] = false,
            ["TAndCAccepted"] = true, ["CashOnlyEnabled"] = false
        };

        private static JObject RemoteSettings() => new JObject
        {
            ["MetresMovedFromPickupBeforePromptCancel"] = 500, ["MetresMovedFromPickupBeforeAutoCancel"] = 2000, ["MetresToShowOnApproach"] = 300,
            ["MeterMovedFromLastNearestVehiclesSearchBeforeUpdate"] = 100, ["NearestVehiclesUpdateIntervalSeconds"] = 30,
            ["ForegroundStatusUpdateIntervalSeconds"] = 10, ["ShowCreditCardCondition"] = false, ["StatusToastShowTimeSeconds"] = 5,
            ["DefaultNearestCarEstimatedArrivalTime"] = 10, ["ConsiderAsFutureBookingSeconds"] = 1800, ["ConsiderAsPastBookingSeconds"] = 3600,
            ["MappingKey"] = "stub-mapping-key", ["PlacesLookupKey"] = "stub-places-key", ["PlacesLookupDistanceMetres"] = 50000, ["GNAFLookupKey"] = "",
            ["MaxJourneyKms"] = 150, ["MaxJourneyMessage"] = "Trips longer than 150 km need a booking by phone.", ["PushNotificationEnabled"] = true,
            ["FilterNearestCarsByCarType"] = true, ["StatusToastShowInterval"] = 60
        };
    }
}
