// Stand-in for the booking web API, part 3: the customer's favourites, registered cards, promotion
// codes, trip-tracking contacts, and the platform's own address search over the gazetteer.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal sealed partial class BookingApi
    {
        private void MapCustomerData()
        {
            On("Favorites/GetFavorites", c => Favourites(c, c.Str("DataStamp")));
            On("Favorites/AddFavorite", c =>
            {
                var favourite = Favourite(c, null);
                favourite["Identifier"] = "F" + ++St.NextId;
                c.Customer.Favourites.Add(favourite);
                return Favourites(c, null);
            });
            On("Favorites/UpdateFavorite", c =>
            {
                string id = ApiCall.Text(c.D["Favorite"]?["Identifier"]);
                int index = c.Customer.Favourites.FindIndex(f => (string)f["Identifier"] == id);
                if (index < 0)
                    throw Refuse("That favourite was not found.");
                c.Customer.Favourites[index] = Favourite(c, id);
                return Favourites(c, null);
            });
            On("Favorites/DeleteFavorite", c =>
            {
                if (c.Customer.Favourites.RemoveAll(f => (string)f["Identifier"] == c.Str("Identifier")) == 0)
                    throw Refuse("That favourite was not found.");
                return Favourites(c, null);
            });

            On("Card/GetCreditCards", c => new JObject { ["RegisteredCards"] = Cards(c) });
            On("Card/AddCreditCard", AddCard);
            // RemoveCreditCard sends {Identifier}; UpdateCreditCard (make default) sends {Card: {Identifier, RCCI, IsDefault, CardName}}.
            On("Card/RemoveCreditCard", c =>
            {
                var card = FindCard(c);
                c.Customer.Cards.Remove(card);
                if ((bool?)card["IsDefault"] == true && AreaCards(c).FirstOrDefault() is JObject next)
                    next["IsDefault"] = true;
                return new JObject { ["RegisteredCards"] = Cards(c) };
            });
            On("Card/UpdateCreditCard", c =>
            {
                var card = FindCard(c);
                if (ApiCall.Text(c.D["Card"]?["CardName"]) is string name)
                    card["CardName"] = name;
                if ((bool?)c.D["Card"]?["IsDefault"] == true)
                    MakeDefault(c, card);
                return new JObject { ["RegisteredCards"] = Cards(c) };
            });

            On("PromotionCode/GetActivePromoCodes", c => Stamped(PromoCodes(c, false), c.Str("DataStamp")));
            On("PromotionCode/GetActiveBookingPromoCodes", c => Stamped(PromoCodes(c, true), c.Str("DataStamp")));
            On("PromotionCode/VerifyPromoCode", c =>
            {
                var promo = AddPromoCode(c, c.Customer, c.Str("PromoCode"));
                return new JObject { ["Message"] = $"Promo code {promo.Code} added: {promo.Detail}." };
            });
            On("PromotionCode/GetPaybackCreditStatus", c =>
            {
                int friends = St.Customers.Count(x => x.ReferredBy == c.Customer.CustomerID && x.IsVerified);
                string text = friends == 0
                    ? $"Share your code {c.Customer.ShareCode}: you get {Money(ServerData.ReferralAmount)} for each friend who joins."
                    : $"You have {Money(friends * ServerData.ReferralAmount)} payback credit from {friends} friend(s) who joined with your code {c.Customer.ShareCode}.";
                return Stamped(text, c.Str("DataStamp"));
            });
            On("PromotionCode/GetPromotionCampaignDetails", c =>
            {
                var area = Area.Of(Geo.Of(c.D["GEOLocation"]));
                var campaign = new JObject
                {
                    ["PromotionAdsEnabled"] = area != null,
                    ["PromotionCampaignHeading"] = area == Area.Home ? "Art on the Parkway" : area == Area.Roaming ? "Visiting New York?" : null,
                    ["PromotionCampaignBody"] = area == Area.Home ? "Use the code PHILLYART for $3 off a ride to the Parkway museums."
                        : area == Area.Roaming ? "Your WelraRen account books Big Apple Cabs in New York." : null,
                    ["PromotionCampaignURL"] = area == null ? null : _server.BaseUrl + "campaigns/" + area.Prefix
                };
                return new JObject { ["PromotionCampaign"] = Stamped(campaign, c.Str("DataStamp")) };
            });

            On("TrackLorlaZa/GetContacts", c => Contacts(c, c.Str("DataStamp")));
            On("TrackLorlaZa/AddContacts", c =>
            {
                string pin = c.Str("PIN")?.Trim() ?? "";
                if (pin.Length != 4 || !pin.All(char.IsDigit))
                    throw Refuse("The PIN must have four digits.");
                var numbers = (c.D["MobileNumbers"] as JArray ?? new JArray()).Select(m => Customer.Phone(c.Customer.ContactISDCode, (string)m))
                    .Where(m => m.Length > 4 && m != c.Customer.Mobile && c.Customer.TrackContacts.All(t => t.Mobile != m)).Distinct().ToList();
                if (numbers.Count == 0)
                    throw Refuse("Please enter a mobile number that is not tracking you yet.");
                foreach (string mobile in numbers)
                {
                    c.Customer.TrackContacts.Add(new TrackContact { ID = ++St.NextId, Mobile = mobile, PIN = int.Parse(pin) });
                    St.Send("SMS", mobile, null, $"{c.Customer.Name} added you as a WelraRen trip-tracking contact: you will get an SMS when they book.");
                }
                return Contacts(c, null);
            });
            On("TrackLorlaZa/RemoveContact", c =>
            {
                var contact = Contact(c);
                if (!int.TryParse(c.Str("PIN"), out int pin) || pin != contact.PIN)
                {
                    contact.FailedDeleteAttempt++;
                    throw Refuse("The PIN is incorrect.");
                }
                c.Customer.TrackContacts.Remove(contact);
                return Contacts(c, null);
            });
            On("TrackLorlaZa/SendPin", c =>
            {
                var contact = Contact(c);
                St.Send("SMS", contact.Mobile, null, $"The PIN that stops you tracking {c.Customer.Name}'s WelraRen trips is {contact.PIN:0000}.");
                return new JObject { ["Message"] = $"The PIN has been sent to {contact.Mobile}." };
            });

            On("General/GetAddressForGeoLocation", c =>
            {
                var position = Geo.Of(c.D["GEOLocation"]) ?? throw Refuse("The position is missing.");
                var place = Places.Nearest(position);
                if (place.Position.KmTo(position) > 50)
                    throw Refuse("No address was found at this position.");
                return new JObject { ["Address"] = place.ToAddress() };
            });
            On("General/SearchAddress", c => new JObject
            {
                ["Addresses"] = new JArray(Places.Search(c.Str("SearchText")).Where(p => c.HostArea.Contains(p.Position)).Take(10).Select(p => p.ToAddress()))
            });
            On("General/GetAddressForPlaceID", c =>
            {
                string id = c.Str("PlaceID");
                var place = Places.All.FirstOrDefault(p => Places.PlaceIdEx(p.ToAddress()) == id) ?? Places.ById(id) ?? throw Refuse("That place was not found.");
                return new JObject { ["Address"] = place.ToAddress() };
            });
            On("General/GetPlaceByID", c => new JObject
            {
                ["DataFields"] = (Places.ById(c.Str("PlaceID")) ?? throw Refuse("That place was not found.")).DataFields()
            });
        }

        /// <summary>The favourites of the host's area: home favourites lie inside the home boundary.</summary>
        private JObject Favourites(ApiCall c, string stamp) =>
            Stamped(new JArray(c.Customer.Favourites.Where(f => (bool)f["IsHome"] == (c.HostArea == Area.Home)).Select(f => f.DeepClone())), stamp);

        private JObject Favourite(ApiCall c, string id)
        {
            var favourite = (c.D["Favorite"] as JObject)?.DeepClone() as JObject ?? throw Refuse("The favourite is missing.");
            string name = ApiCall.Text(favourite["Name"])?.Trim();
            var position = Geo.Of(favourite["Address"]?["GEOLocation"]);
            if (string.IsNullOrEmpty(name))
                throw Refuse("Please name the favourite.");
            if (position == null)
                throw Refuse("The favourite has no position.");
            if (c.Customer.Favourites.Any(f => (string)f["Identifier"] != id && string.Equals((string)f["Name"], name, StringComparison.OrdinalIgnoreCase)))
                throw Refuse($"You already have a favourite called {name}.");
            favourite["Name"] = name;
            favourite["IsHome"] = Area.Home.Contains(position);
            // A favourite at a place of the gazetteer carries the place's id (GetPlaceByID gives its data fields).
            var place = Places.Nearest(position);
            favourite["PlaceID"] = place.Position.KmTo(position) < 0.05 ? (JToken)place.Id : JValue.CreateNull();
            return favourite;
        }

        /// <summary>The customer's cards of the host area's payment gateways.</summary>
        private System.Collections.Generic.List<JObject> AreaCards(ApiCall c)
        {
            var gateways = ServerData.PaymentGateways(c.HostArea, _server.BaseUrl).Select(g => (string)g["Identifier"]).ToList();
            return c.Customer.Cards.Where(card => gateways.Contains((string)card["ProviderIdentifier"])).ToList();
        }

        private JArray Cards(ApiCall c) => new JArray(AreaCards(c).Select(card => card.DeepClone()));

        private object AddCard(ApiCall c)
        {
            var card = (c.D["Card"] as JObject)?.DeepClone() as JObject ?? throw Refuse("The card is missing.");
            var details = c.D["CardDetails"] as JObject ?? new JObject();
            string token = ApiCall.Text(card["RCCI"]), provider = ApiCall.Text(card["ProviderIdentifier"]), name = ApiCall.Text(card["CardName"])?.Trim();
            var gateway = ServerData.PaymentGateways(c.HostArea, _server.BaseUrl).FirstOrDefault(g => (string)g["Identifier"] == provider)
                          ?? throw Refuse($"Payment gateway {provider} does not serve {c.HostArea.Name}.");
            var registered = St.GatewayTokens.FirstOrDefault(t => t.Token == token && t.Gateway == (string)gateway["GlobalIdentifier"])
                             ?? throw Refuse("The payment gateway has not registered this card.");
            if (c.Customer.Cards.Any(x => (string)x["RCCI"] == token))
                throw Refuse("This card is already registered.");
            if (!string.IsNullOrEmpty(name) && AreaCards(c).Any(x => string.Equals((string)x["CardName"], name, StringComparison.OrdinalIgnoreCase)))
                throw Refuse($"You already have a card called {name}.");

            card["Identifier"] = "C" + ++St.NextId;
            card["ProviderName"] = gateway["Name"];
            card["ProviderGlobalIdentifier"] = gateway["GlobalIdentifier"];
            card["CardPaymentGatewayActive"] = true;
            card["MaskedCardNumber"] = details["MaskedCardNumber"] ?? (registered.CardNumber == null ? null : "XXXX-XXXX-XXXX-" + registered.CardNumber[^4..]);
            foreach (string field in new[] { "EncryptedExpiryMonth", "EncryptedExpiryYear", "KeyVersion", "ExpiryMonth", "ExpiryYear" })
                if (details[field] != null)
                    card[field] = details[field];
            bool first = AreaCards(c).Count == 0;
            c.Customer.Cards.Add(card);
            if (first || (bool?)card["IsDefault"] == true)
                MakeDefault(c, card);
            else
                card["IsDefault"] = false;
            return new JObject { ["RegisteredCards"] = Cards(c) };
        }

        private void MakeDefault(ApiCall c, JObject card)
        {
            foreach (var other in AreaCards(c))
                other["IsDefault"] = other == card;
        }

        private JObject FindCard(ApiCall c)
        {
            string id = c.Str("Identifier") ?? ApiCall.Text(c.D["Card"]?["Identifier"]), token = ApiCall.Text(c.D["Card"]?["RCCI"]);
            return c.Customer.Cards.FirstOrDefault(x => (string)x["Identifier"] == id || (token != null && (string)x["RCCI"] == token))
                   ?? throw Refuse("That card was not found.");
        }

        private JArray PromoCodes(ApiCall c, bool withAmounts) => new JArray(c.Customer.PromoCodes.Where(p => !p.Used && p.ExpiryUTC > Now).Select(p =>
        {
            var json = new JObject { ["Identifier"] = p.Identifier, ["PromotionCode"] = p.Code, ["Detail"] = p.Detail, ["ExpiryDateUTC"] = p.ExpiryUTC };
            if (withAmounts)
            {
                json["Amount"] = p.Amount;
                json["ISOCurrencySymbol"] = "$";
                json["ISOCurrencyCode"] = "USD";
            }
            return json;
        }));

        /// <summary>Registers a promotion or a friend's referral code ("WR" and their customer id) with the customer.</summary>
        private PromoCode AddPromoCode(ApiCall c, Customer customer, string code)
        {
            code = (code ?? "").Trim().ToUpperInvariant();
            var promotion = ServerData.Promotions.FirstOrDefault(p => p.Code == code);
            var friend = St.Customers.FirstOrDefault(x => x.ShareCode == code && x != customer);
            if (promotion.Code == null && friend == null)
                throw Refuse($"The promo code {code} is not valid.");
            if (customer.PromoCodes.Any(p => p.Code == code))
                throw Refuse($"You have already used the promo code {code}.");
            if (friend != null && customer.ReferredBy != null)
                throw Refuse("You have already joined with a friend's code.");
            var promo = new PromoCode
            {
                Identifier = "PC" + ++St.NextId, Code = code, Detail = friend != null ? $"{Money(ServerData.ReferralAmount)} off from {friend.FirstName}'s referral" : promotion.Detail,
                Amount = friend != null ? ServerData.ReferralAmount : promotion.Amount, ExpiryUTC = Now.AddDays(friend != null ? 90 : promotion.Days)
            };
            customer.PromoCodes.Add(promo);
            if (friend != null)
                customer.ReferredBy = friend.CustomerID;
            return promo;
        }

        private JObject Contacts(ApiCall c, string stamp) => Stamped(new JArray(c.Customer.TrackContacts.Select(t => new JObject
        {
            ["ID"] = t.ID, ["Mobile"] = t.Mobile, ["PIN"] = t.PIN, ["FailedDeleteAttempt"] = t.FailedDeleteAttempt
        })), stamp);

        private TrackContact Contact(ApiCall c)
        {
            int id = (int?)c.D["ID"] ?? 0;
            string mobile = c.Str("Mobile");
            return c.Customer.TrackContacts.FirstOrDefault(t => t.ID == id || (mobile != null && t.Mobile == Customer.Phone(c.Customer.ContactISDCode, mobile)))
                   ?? throw Refuse("That tracking contact was not found.");
        }
    }
}
