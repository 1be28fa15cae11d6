// Plain data of the operator the server stand-in plays: fleets, car types, cars and drivers,
// tariff, tips, remarks, business accounts, promotion codes and payment gateways.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed class Vehicle
    {
        public string Identifier, FleetID, CarTypeID, Make, Model, Colour, Registration, DriverName, DriverContactNumber;
        public Geo Base;

        public string Name => Identifier.Substring(1);
        public string Description => $"{Colour} {Make} {Model}";
        public string DriverIdentifier => "D" + Name;
        public Area Area => Area.Of(Base);
    }

    public sealed class BusinessAccount
    {
        public string Number, Pin, Name, UserNumber, UserPin;
        public bool CostCentreRequired, OrderNumberRequired;
    }

    public static class ServerData
    {
        // Fleet id, name, payment methods (BookingPaymentMethod: 1 Cash, 2 Account, 3 Card), car type ids; the area's first fleet is its default.
        public static readonly (Area Area, string Id, string Name, int[] Payments, string[] CarTypes)[] Fleets =
        {
            (Area.Home, "WRT", "WelraRen Taxis", new[] { 1, 2, 3 }, new[] { "SEDAN", "WAGON", "MAXI", "WAV" }),
            (Area.Home, "WRL", "WelraRen Limousines", new[] { 2, 3 }, new[] { "LUXURY" }),
            (Area.Roaming, "NYC", "Big Apple Cabs", new[] { 1, 3 }, new[] { "SEDAN", "MAXI" })
        };

        // Car type id, name, flag fall and price a kilometre in dollars.
        public static readonly (string Id, string Name, decimal Flag, decimal PerKm)[] CarTypes =
        {
            ("SEDAN", "Sedan", 3.00m, 2.20m), ("WAGON", "Station wagon", 3.50m, 2.50m), ("MAXI", "Maxi taxi (7 seats)", 5.00m, 3.00m),
            ("WAV", "Wheelchair accessible", 3.00m, 2.20m), ("LUXURY", "Luxury sedan", 10.00m, 4.00m)
        };

        public static readonly Vehicle[] Vehicles =
        {
            Car("V101", "WRT", "SEDAN", "Toyota Camry", "Silver", "PA TXI-1101", "Marcus Reed", 39.9530, -75.1640),
            Car("V102", "WRT", "SEDAN", "Ford Fusion", "White", "PA TXI-1102", "Aisha Patel", 39.9560, -75.1815),
            Car("V103", "WRT", "SEDAN", "Honda Accord", "Black", "PA TXI-1103", "Luis Ortega", 39.9490, -75.1725),
            Car("V104", "WRT", "WAGON", "Subaru Outback", "Blue", "PA TXI-1104", "Grace Kim", 39.9800, -75.1560),
            Car("V105", "WRT", "MAXI", "Toyota Sienna", "Grey", "PA TXI-1105", "Daniel Brooks", 39.8770, -75.2400),
            Car("V106", "WRT", "WAV", "Ford Transit Connect", "White", "PA TXI-1106", "Sofia Romano", 39.9500, -75.1570),
            Car("V107", "WRT", "SEDAN", "Hyundai Sonata", "Red", "PA TXI-1107", "Kwame Mensah", 39.9050, -75.1690),
            Car("V108", "WRT", "SEDAN", "Toyota Prius", "Green", "PA TXI-1108", "Emily Walsh", 40.0240, -75.2220),
            Car("V109", "WRL", "LUXURY", "Lincoln Continental", "Black", "PA LMO-1109", "Jonathan Hale", 39.9512, -75.1642),
            Car("V110", "WRT", "SEDAN", "Chevrolet Malibu", "Silver", "PA TXI-1110", "Priya Shah", 39.9460, -75.1420),
            Car("V201", "NYC", "SEDAN", "Toyota Camry", "Yellow", "NY T-201", "Carlos Diaz", 40.7505, -73.9930),
            Car("V202", "NYC", "SEDAN", "Ford Escape", "Yellow", "NY T-202", "Mei Chen", 40.7525, -73.9775),
            Car("V203", "NYC", "MAXI", "Nissan NV200", "Yellow", "NY T-203", "Ivan Petrov", 40.6420, -73.7790),
            Car("V204", "NYC", "SEDAN", "Toyota RAV4", "Yellow", "NY T-204", "Fatima Noor", 40.7575, -73.9860)
        };

        private static Vehicle Car(string id, string fleet, string carType, string makeModel, string colour, string registration, string driver, double lat, double lng)
        {
            string[] mm = makeModel.Split(' ', 2);
            string area = id[1] == '1' ? "215555" : "212555";
            return new Vehicle
            {
                Identifier = id, FleetID = fleet, CarTypeID = carType, Make = mm[0], Model = mm[1], Colour = colour, Registration = registration,
                DriverName = driver, DriverContactNumber = "+1" + area + "0" + id.Substring(1), Base = new Geo(lat, lng)
            };
        }

        public static readonly BusinessAccount[] Accounts =
        {
            new BusinessAccount { Number = "1001", Pin = "4321", Name = "Liberty Legal LLP", CostCentreRequired = true },
            new BusinessAccount { Number = "2002", Pin = "8765", Name = "Schuylkill Health", UserNumber = "55", UserPin = "1111", OrderNumberRequired = true }
        };

        // Promotion codes anyone may register (code, detail, dollars off, days valid); "WR<customer id>" codes are referrals.
        public static readonly (string Code, string Detail, decimal Amount, int Days)[] Promotions =
        {
            ("WELCOME5", "$5 off your next ride", 5m, 90),
            ("PHILLYART", "$3 off a ride to the Parkway museums", 3m, 30)
        };

        public const decimal ReferralAmount = 5m, LateCancellationFee = 5m, Toll = 6m;

        /// <summary>The link of a split-fare invitation, before its token: the app opens it (its SplitPaymentRedirect link filter).</summary>
        public const string SplitPaymentLink = "https://booking.example/SplitPaymentRedirect?token=";
        public const double TollOverKm = 15;

        public static JArray Tips() => new JArray(
            Tip("T0", "No tip", 0, 1), Tip("T10", "10%", 10, 3), Tip("T15", "15%", 15, 3), Tip("T20", "20%", 20, 3), Tip("T5D", "$5", 5, 1));

        private static JObject Tip(string id, string name, int amount, int type) =>
            new JObject { ["Identifier"] = id, ["Name"] = name, ["Amount"] = amount, ["TipType"] = type };

        public static JObject Remarks() => new JObject
        {
            ["Pickup"] = Pairs("P1", "Waiting at the front entrance", "P2", "Waiting at the side entrance", "P3", "Please call on arrival", "P4", "Help with luggage please"),
            ["Destination"] = Pairs("D1", "Drop off at the main entrance", "D2", "Drop off at the rear entrance"),
            ["Payment"] = Pairs("M1", "Receipt by e-mail", "M2", "Paying with a voucher")
        };

        public static JArray Pairs(params string[] idNames)
        {
            var pairs = new JArray();
            for (int i = 0; i < idNames.Length; i += 2)
                pairs.Add(new JObject { ["Identifier"] = idNames[i], ["Name"] = idNames[i + 1] });
            return pairs;
        }

        // One operator an area: the one the drawer's Call operator dials.
        public static JArray ServiceProviders(Area area) => area == Area.Home
            ? new JArray(Provider("+12155550100", "WelraRen Taxis"))
            : new JArray(Provider("+12125550200", "Big Apple Cabs"));

        private static JObject Provider(string phone, string name) => new JObject { ["ContactNo"] = phone, ["ServiceProvider"] = name };

        /// <summary>The payment gateways of an area (InterfaceType: 0 LORRIRIA/MELBEMEX, 1 BPOINT, 2 REALEX); URLs point back at this server.
        /// homeDefault is the global identifier of the home gateway the home service hands the app as its default.</summary>
        public static JArray PaymentGateways(Area area, string baseUrl, string homeDefault = "LORRIRIA")
        {
            JObject Gateway(string id, string global, string name, int type, string merchant, string user, string password, bool isDefault) => new JObject
            {
                ["Identifier"] = id, ["GlobalIdentifier"] = global, ["Name"] = name, ["InterfaceType"] = type, ["MerchantGroupId"] = merchant,
                ["UserName"] = user, ["Password"] = password, ["Url"] = baseUrl + "payments/" + global.ToLowerInvariant(),
                ["IsDefault"] = isDefault, ["IsActive"] = true, ["AllowMultipleCards"] = true, ["PreAuthoriseCreditCard"] = false,
                ["GatewayCardEnabled"] = false, ["AcceptedCardTypes"] = new JArray("VISA", "MASTERCARD", "AMEX"), ["AVSEnabled"] = false
            };
            return area == Area.Home
                ? new JArray(Gateway("PG-LOR", "LORRIRIA", "LORRIRIA Card Services", 0, "MG-2150", null, null, homeDefault != "REALEX"),
                             Gateway("PG-RLX", "REALEX", "Realex Payments", 2, "welraren", null, "rlx-secret", homeDefault == "REALEX"))
                : new JArray(Gateway("PG-BPT", "BPOINT", "BPoint", 1, "5353109000000000", "welraren.api", "bp-secret", true));
        }

        public static JObject Gateway(string global, string baseUrl) =>
            new[] { Area.Home, Area.Roaming }.SelectMany(a => PaymentGateways(a, baseUrl)).Cast<JObject>().First(g => (string)g["GlobalIdentifier"] == global);

        public static JArray FleetDetails(Area area) => new JArray(Fleets.Where(f => f.Area == area).Select((f, i) => new JObject
        {
            ["Identifier"] = f.Id, ["Name"] = f.Name,
            ["CarTypes"] = new JArray(f.CarTypes.Select((c, order) => new JObject
            {
                ["Identifier"] = c, ["Name"] = CarTypes.First(t => t.Id == c).Name, ["IsNominated"] = false,
                ["ShowOnMainScreen"] = true, ["CarTypeImage"] = 0, ["Order"] = order + 1
            })),
            ["PaymentMethods"] = new JArray(f.Payments), ["DefaultPaymentMethod"] = f.Payments[0], ["DefaultCarTypeID"] = f.CarTypes[0],
            ["PriceQuoteEnabled"] = true, ["IsDefault"] = i == 0, ["BookingPaymentFacilities"] = Facilities(f.Payments), ["AddTipToQuotedFare"] = false
        }));

        public static JArray FleetSettings(Area area) => new JArray(Fleets.Where(f => f.Area == area).Select(f => new JObject
        {
            ["Name"] = f.Name, ["Identifier"] = f.Id, ["PreferredServiceEnabled"] = true,
            ["PreferredServiceMessage"] = "Preferred service puts you first in line for a small extra charge.", ["PreferredServiceMinimumFare"] = 20,
            ["FixedPriceBidEnabled"] = false, ["PaymentMethods"] = new JArray(f.Payments), ["DefaultPaymentMethod"] = f.Payments[0],
            ["TipsEnabled"] = true, ["CarTypeIdentifiers"] = new JArray(f.CarTypes), ["BookingPaymentFacilities"] = Facilities(f.Payments),
            ["OutloadTargetSelectionEnabled"] = false
        }));

        private static JArray Facilities(int[] payments) => new JArray(payments.Select(p => new JObject
        {
            ["PaymentFacility"] = p, ["Label"] = p == 1 ? "Cash" : p == 2 ? "Account" : "Card"
        }));

        /// <summary>The fare of a trip of the given straight-line kilometres: flag fall and a price a road kilometre (1.3 of a straight one).</summary>
        public static decimal Fare(string carTypeId, double straightKm)
        {
            var tariff = CarTypes.FirstOrDefault(t => t.Id == carTypeId);
            if (tariff.Id == null)
                tariff = CarTypes[0];
            return Math.Round(tariff.Flag + tariff.PerKm * (decimal)(straightKm * 1.3), 2);
        }
    }
}
