// Stand-in for the booking web API, part 2: nearby cars, estimates and bookings. A booking moves on
// with the server clock: pending for a minute, then a free car of its fleet and car type is
// dispatched, accepts 30 s later, drives to the pickup, picks up and completes at the destination.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal sealed partial class BookingApi
    {
        private static readonly TimeSpan PendingTime = TimeSpan.FromSeconds(60), AcceptTime = TimeSpan.FromSeconds(30);
        private const double KmPerHour = 24;

        private void MapBookings()
        {
            On("Fleet/GetNearbyVehicles", NearbyVehicles);
            On("Booking/GetServiceEstimate", c =>
            {
                var booking = c.D["Booking"] as JObject;
                var pickup = Geo.Of(booking?["Pickup"]?["Address"]?["GEOLocation"]);
                var area = Area.Of(pickup) ?? Area.Home;
                HostServes(c, area);
                double km = RouteKm(booking) ?? throw Refuse("An estimate needs a pickup and a destination.");
                decimal fare = ServerData.Fare(ApiCall.Text(booking["CarType"]?["Identifier"]), km);
                return new JObject
                {
                    ["CurrencySymbol"] = area.CurrencySymbol, ["CurrencyCode"] = area.Currency,
                    ["ExcTolls"] = fare, ["IncTolls"] = fare + (km > ServerData.TollOverKm ? ServerData.Toll : 0)
                };
            });
            On("Booking/Create", Create);
            On("Booking/CreateRidePayBooking", CreateRidePay);
            On("Booking/Status", c => StatusJson(Find(c, c.Id, true), c.Customer));
            On("Booking/GetStatusUpdateForBookings", c => new JArray((c.Data as JArray ?? new JArray())
                .Select(id => St.BookingById(ApiCall.Text(id["Identifier"]))).Where(b => b != null && CanSee(b, c.Customer))
                .Select(b => StatusJson(b, c.Customer))));
            On("Booking/GetBookingHistory", c =>
            {
                DateTime from = Date(c.D["FromBookingCreatedDateUTC"]) ?? DateTime.MinValue;
                return new JArray(St.Bookings.Where(b => CanSee(b, c.Customer) && b.IsRoaming == (c.HostArea == Area.Roaming) && b.CreatedUTC >= from)
                    .OrderBy(b => b.CreatedUTC).Select(b => BookingJson(b, c.Customer)));
            });
            On("Booking/Cancel", Cancel);
            On("Booking/RateTrip", c =>
            {
                var booking = Find(c, c.D["Identifier"]?["Identifier"], false);
                int rating = (int?)c.D["Rating"] ?? 0;
                if (StatusOf(booking) != 7)
                    throw Refuse("Only a completed trip can be rated.");
                if (rating < 1 || rating > 5)
                    throw Refuse("Please give the trip one to five stars.");
                booking.Rating = rating;
                booking.RatingComments = c.Str("Comments");
                c.Messages.Add($"Thank you for rating your trip with {booking.Vehicle.DriverName}.");
                return new JObject();
            });
            On("Booking/Update", Update);
            On("Booking/GetBookingDriverPhoto", c =>
            {
                var booking = Find(c, c.D["Identifier"]?["Identifier"], true);
                return booking.Vehicle != null && booking.Vehicle.DriverIdentifier == c.Str("DriverIdentifier")
                    ? Png(booking.Vehicle.DriverName)
                    : Reply.Text(404, "text/plain", "No photo of that driver for this booking.");
            });
            On("Booking/SplitPayments", SplitPayments);
            On("Booking/GetSplitPaymentBookingDetails", c =>
            {
                var (booking, _) = FindShare(c.Str("Token"));
                return new JObject { ["Booking"] = BookingJson(booking, c.Customer, c.Str("Token")) };
            });
            On("Booking/UpdateSplitPayment", UpdateSplitPayment);
            On("Booking/GetPaymentStatus", c =>
            {
                var booking = Find(c, c.D["Identifier"]?["Identifier"], true);
                bool paid = StatusOf(booking) == 7;
                var shares = booking.Splits.Where(s => s.RequestStatus == 1).ToList();
                return new JObject
                {
                    ["PaymentCompleted"] = paid,
                    ["Title"] = paid ? "Fare paid" : "Payment pending",
                    ["Detail"] = paid
                        ? $"The fare of {Money(Total(booking))} was paid in {shares.Count + 1} shares of {Money(Share(booking))}."
                        : "The fare is charged when the trip is completed."
                };
            });
            On("Booking/TrackLorlaZaLiveBookingPhoneNumbers", c =>
            {
                var booking = Find(c, c.D["BookingID"], false);
                foreach (string mobile in (c.D["MobileNumbers"] as JArray ?? new JArray()).Select(m => Customer.Phone(c.Customer.ContactISDCode, (string)m)).Except(booking.Trackers).ToList())
                {
                    booking.Trackers.Add(mobile);
                    St.Send("SMS", mobile, null, $"{c.Customer.Name} shares WelraRen booking {booking.Id} with you: {StatusText(booking, StatusOf(booking))}.");
                }
                return new JObject();
            });
        }

        private object NearbyVehicles(ApiCall c)
        {
            var position = Geo.Of(c.D["GEOLocation"]);
            var area = Area.Of(position);
            string fleet = c.Str("FleetID"), carType = c.Str("CarTypeID");
            var vehicles = area == null
                ? new List<Vehicle>()
                : ServerData.Vehicles.Where(v => v.Area == area && !Busy(v) && (fleet == null || v.FleetID == fleet) && (carType == null || v.CarTypeID == carType)
                                                 && v.Base.KmTo(position) <= 15).OrderBy(v => v.Base.KmTo(position)).Take(8).ToList();
            return new JObject
            {
                ["IsServiced"] = area != null,
                ["NearestVehicleInMinutes"] = vehicles.Count > 0 ? Minutes(vehicles[0].Base.KmTo(position)) : 0,
                ["Vehicles"] = new JArray(vehicles.Select(v => VehicleJson(v, v.Base, Minutes(v.Base.KmTo(position))))),
                ["FulfillmentOption"] = vehicles.Count > 0 ? 0 : null,
                ["IsWithinPreBookingRadius"] = area != null
            };
        }

        private object Create(ApiCall c)
        {
            var details = (c.D["Booking"] as JObject)?.DeepClone() as JObject ?? throw Refuse("The booking details are missing.");
            var pickup = Geo.Of(details["Pickup"]?["Address"]?["GEOLocation"]) ?? throw Refuse("Please choose a pickup address.");
            var area = Area.Of(pickup) ?? throw Refuse($"Sorry, there is no WelraRen service at this pickup; we serve {Area.Home.Name} and {Area.Roaming.Name}.");
            HostServes(c, area);
            var booking = NewBooking(c, details, area, pickup);

            int dateType = (int?)c.D["RequestedDateType"] ?? 0;
            booking.RequestedUTC = Date(details["RequestedDateUTC"]);
            if (dateType != 0 && booking.RequestedUTC == null)
                throw Refuse("Please choose a pickup time.");
            if (dateType != 0 && booking.RequestedUTC < Now.AddMinutes(-5))
                throw Refuse("The pickup time has passed; please choose a later one.");
            double km = RouteKm(details) ?? 0;
            if (km > 150)
                throw Refuse("Trips longer than 150 km need a booking by phone.");
            if (booking.PaymentMethod == 2 && c.Customer.Account == null && FindAccount(details["Account"] as JObject) == null)
                throw Refuse("Your business account could not be verified.", 4);
            TakePromoCode(c, booking, ApiCall.Text(details["PromoCode"]));

            booking.StartUTC = dateType != 0 && booking.RequestedUTC > Now.AddMinutes(10) ? booking.RequestedUTC.Value.AddMinutes(-10) : Now;
            // An accepted quote (Price Type 1) is the trip's fare; else the meter's, with the toll of a long trip.
            var price = details["Price"] as JObject;
            booking.Fare = (int?)price?["Type"] == 1 && (decimal?)price["Amount"] > 0 ? (decimal)price["Amount"]
                : ServerData.Fare(booking.CarTypeID, km) + (km > ServerData.TollOverKm ? ServerData.Toll : 0);
            St.Bookings.Add(booking);
            string from = ApiCall.Text(details["Pickup"]?["Address"]?["FullTextAddress"]) ?? ApiCall.Text(details["Pickup"]?["Address"]?["Place"]) ?? "your pickup";
            foreach (var contact in c.Customer.TrackContacts)
                St.Send("SMS", contact.Mobile, null, $"{c.Customer.Name} booked a WelraRen taxi from {from} (booking {booking.Id}).");
            return new JObject { ["Booking"] = BookingJson(booking, c.Customer), ["Message"] = $"Thank you, your booking {booking.Id} is confirmed." };
        }

        /// <summary>Each system dispatches its own area only: the home host Philadelphia, the roaming host New York.</summary>
        private static void HostServes(ApiCall c, Area area)
        {
            if (area != c.HostArea)
                throw Refuse($"The {c.HostArea.Name} system does not dispatch in {area.Name}.");
        }

        /// <summary>A booking of the customer from the details sent, its fleet, car type and payment checked against the area's fleets.</summary>
        private Booking NewBooking(ApiCall c, JObject details, Area area, Geo pickup)
        {
            string fleetId = ApiCall.Text(details["Fleet"]?["Identifier"]), carType = ApiCall.Text(details["CarType"]?["Identifier"]);
            var fleet = ServerData.Fleets.FirstOrDefault(f => f.Area == area && (fleetId == null || f.Id == fleetId));
            if (fleet.Id == null)
                throw Refuse($"Fleet {fleetId} does not serve {area.Name}.");
            if (carType != null && !fleet.CarTypes.Contains(carType))
                throw Refuse($"{fleet.Name} has no car type {carType}.");
            int payment = (int?)details["PaymentMethod"] ?? 0;
            payment = payment == 0 ? fleet.Payments[0] : payment;
            if (!fleet.Payments.Contains(payment))
                throw Refuse($"{fleet.Name} does not take that payment method.");
            string card = ApiCall.Text(details["Card"]?["RCCI"]);
            if (payment == 3 && !c.Customer.Cards.Any(x => (string)x["RCCI"] == card))
                throw Refuse("Please choose one of your registered cards.");
            details["PaymentMethod"] = payment;
            return new Booking
            {
                Id = (++St.NextBookingId).ToString(), CustomerID = c.Customer.CustomerID, IsRoaming = area == Area.Roaming, SystemID = area.SystemID,
                UrlId = St.NewToken().Substring(0, 12), Details = details, Pickup = pickup, Destination = Geo.Of(details["Destination"]?["Address"]?["GEOLocation"]),
                CreatedUTC = Now, FleetID = fleet.Id, CarTypeID = carType ?? fleet.CarTypes[0], PaymentMethod = payment
            };
        }

        private void TakePromoCode(ApiCall c, Booking booking, string code)
        {
            if (string.IsNullOrWhiteSpace(code))
                return;
            var promo = c.Customer.PromoCodes.FirstOrDefault(p => !p.Used && p.ExpiryUTC > Now && p.Code.Equals(code.Trim(), StringComparison.OrdinalIgnoreCase))
                        ?? throw Refuse($"The promo code {code} is not valid for this booking.");
            promo.Used = true;
            booking.PromoCode = promo.Code;
            booking.PromoAmount = promo.Amount;
        }

        /// <summary>Pay in the app for a taxi hailed in the street (CarInfo = its number), or pay an existing booking (OrderID) by card.</summary>
        private object CreateRidePay(ApiCall c)
        {
            Booking booking;
            if (c.Str("CarInfo") is string carInfo)
            {
                string key = carInfo.Replace(" ", "").Replace("-", "");
                var vehicle = ServerData.Vehicles.FirstOrDefault(v => new[] { v.Name, v.Identifier, v.Registration.Replace(" ", "").Replace("-", "") }
                                  .Any(k => k.Equals(key, StringComparison.OrdinalIgnoreCase))) ?? throw Refuse($"We could not find taxi {carInfo}.");
                if (Busy(vehicle))
                    throw Refuse($"Taxi {vehicle.Name} is on another trip.");
                var pickup = vehicle.Base;
                var details = new JObject
                {
                    ["Pickup"] = new JObject { ["Address"] = Places.Nearest(pickup).ToAddress() }, ["PaymentMethod"] = 3, ["Card"] = c.D["Card"],
                    ["Fleet"] = new JObject { ["Identifier"] = vehicle.FleetID }, ["CarType"] = new JObject { ["Identifier"] = vehicle.CarTypeID }
                };
                details["Pickup"]["Address"]["GEOLocation"] = pickup.ToJson();
                booking = NewBooking(c, details, vehicle.Area, pickup);
                TakePromoCode(c, booking, c.Str("PromoCode"));
                booking.StartUTC = Now;
                booking.Vehicle = vehicle;
                booking.VehicleStart = pickup;
                booking.DispatchedUTC = booking.AcceptedUTC = booking.PickedUpUTC = Now;
                booking.CompletedUTC = Now.AddMinutes(15);
                booking.Fare = ServerData.Fare(vehicle.CarTypeID, 5);
                St.Bookings.Add(booking);
            }
            else
            {
                booking = Find(c, c.Str("OrderID"), false);
                if (StatusOf(booking) >= 7)
                    throw Refuse($"Booking {booking.Id} has finished.");
                booking.PaymentMethod = 3;
                booking.Details["PaymentMethod"] = 3;
            }
            booking.RCCISecurityCode = St.NewCode(4);
            var reply = BookingJson(booking, c.Customer);
            return new JObject { ["Booking"] = reply, ["Message"] = $"Show code {booking.RCCISecurityCode} to the driver to pay by card." };
        }

        private object Cancel(ApiCall c)
        {
            var booking = Find(c, c.D["Identifier"]?["Identifier"], false);
            int status = StatusOf(booking);
            if (status == 6)
                throw Refuse("The trip has started; it cannot be cancelled.");
            if (status >= 7)
                throw Refuse("This booking can no longer be cancelled.");
            booking.CancelledUTC = Now;
            booking.CancellationFee = status == 5 ? ServerData.LateCancellationFee : 0;
            if (booking.CancellationFee > 0)
                c.Messages.Add($"A cancellation fee of {Money(booking.CancellationFee)} applies because your taxi was on its way.");
            return new JObject { ["BookingStatus"] = StatusJson(booking, c.Customer) };
        }

        private object Update(ApiCall c)
        {
            var booking = Find(c, c.D["Identifier"]?["Identifier"], false);
            int status = StatusOf(booking);
            bool remarks = c.D["PickupRemarks"] is JObject || c.D["DropoffRemarks"] is JObject;
            if (status == 9 || (status >= 6 && remarks))
                throw Refuse("This booking can no longer be changed.");
            if (c.D["PickupRemarks"] is JObject pickupRemark && booking.Details["Pickup"] is JObject pickup)
                pickup["Remark"] = pickupRemark;
            if (c.D["DropoffRemarks"] is JObject dropoffRemark && booking.Details["Destination"] is JObject destination)
                destination["Remark"] = dropoffRemark;
            booking.Details["IsPreferredService"] = (bool?)c.D["IsPreferredService"] ?? false;
            if (c.D["Price"] is JObject price)
                booking.Details["Price"] = price;
            if (c.D["Tip"] is JObject tip)
                booking.Details["Tip"] = tip;
            c.Messages.Add($"Booking {booking.Id} has been updated.");
            return new JObject { ["BookingStatus"] = StatusJson(booking, c.Customer) };
        }

        private object SplitPayments(ApiCall c)
        {
            var booking = Find(c, c.D["Identifier"]?["Identifier"], false);
            int status = StatusOf(booking);
            if (status < 3 || status > 6)
                throw Refuse("Only an active booking can be split.");
            foreach (string mobile in (c.D["MobileNumbers"] as JArray ?? new JArray()).Select(m => Customer.Phone(c.Customer.ContactISDCode, (string)m)).Distinct())
            {
                if (mobile == c.Customer.Mobile || booking.Splits.Any(s => s.Mobile == mobile))
                    continue;
                var share = new SplitShare { Token = St.NewToken().Substring(0, 8).ToUpperInvariant(), Mobile = mobile };
                booking.Splits.Add(share);
                St.Send("SMS", mobile, null, $"{c.Customer.Name} invited you to split the fare of WelraRen booking {booking.Id}: {ServerData.SplitPaymentLink}{share.Token}");
            }
            return StatusJson(booking, c.Customer);
        }

        private object UpdateSplitPayment(ApiCall c)
        {
            var (booking, share) = FindShare(c.Str("Token"));
            int answer = (int?)(c.D["SplitPaymentRequestStatus"] ?? c.D["Status"]) ?? 0;
            string message = "The split payment is unchanged.";
            if (answer == 1 || answer == 2)
            {
                if (StatusOf(booking) >= 7)
                    throw Refuse($"Booking {booking.Id} has finished.");
                if (share.RequestStatus != 0)
                    throw Refuse("You have already answered this invitation.");
                share.RequestStatus = answer;
                share.UserID = c.Customer.CustomerID;
                share.UserName = c.Customer.Name;
                var owner = St.CustomerById(booking.CustomerID);
                St.Send("SMS", owner.Mobile, null, $"{c.Customer.Name} has {(answer == 1 ? "accepted" : "declined")} to split the fare of booking {booking.Id}.");
                message = answer == 1 ? $"You are sharing the fare of booking {booking.Id}: about {Money(Share(booking))}." : "You have declined the invitation.";
            }
            return new JObject { ["BookingStatus"] = StatusJson(booking, c.Customer, share.Token), ["Message"] = message };
        }

        private (Booking, SplitShare) FindShare(string token)
        {
            foreach (var booking in St.Bookings)
                if (booking.Splits.FirstOrDefault(s => s.Token.Equals(token ?? "", StringComparison.OrdinalIgnoreCase)) is SplitShare share)
                    return (booking, share);
            throw Refuse("This split invitation was not found.");
        }

        /// <summary>The booking of an identifier that the customer owns (or, when allowed, shares the fare of).</summary>
        private Booking Find(ApiCall c, JToken identifier, bool shared)
        {
            string id = ApiCall.Text(identifier);
            var booking = St.BookingById(id);
            if (booking == null || !(booking.CustomerID == c.Customer.CustomerID || (shared && CanSee(booking, c.Customer))))
                throw Refuse($"Booking {id} was not found.");
            return booking;
        }

        private static bool CanSee(Booking booking, Customer customer) =>
            booking.CustomerID == customer.CustomerID || booking.Splits.Any(s => s.UserID == customer.CustomerID && s.RequestStatus == 1);

        private bool Busy(Vehicle vehicle) =>
            St.Bookings.Any(b => b.Vehicle == vehicle && b.CancelledUTC == null && b.CompletedUTC > Now);

        /// <summary>
        /// Once the booking has waited its pending time, dispatches the nearest free car of its fleet,
        /// one of its car type first, and plans the trip's times; with no free car the booking waits.
        /// </summary>
        private void Assign(Booking b)
        {
            if (b.Vehicle != null || b.CancelledUTC != null || Now < b.StartUTC + PendingTime)
                return;
            var area = Area.Of(b.Pickup);
            var free = ServerData.Vehicles.Where(v => v.Area == area && !Busy(v)).OrderBy(v => v.Base.KmTo(b.Pickup)).ToList();
            b.Vehicle = free.FirstOrDefault(v => v.FleetID == b.FleetID && v.CarTypeID == b.CarTypeID) ?? free.FirstOrDefault(v => v.FleetID == b.FleetID);
            if (b.Vehicle == null)
                return;
            b.VehicleStart = b.Vehicle.Base;
            b.DispatchedUTC = b.StartUTC + PendingTime;
            b.AcceptedUTC = b.DispatchedUTC + AcceptTime;
            b.PickedUpUTC = b.AcceptedUTC + TimeSpan.FromSeconds(Math.Clamp(b.VehicleStart.KmTo(b.Pickup) * 1.3 / KmPerHour * 3600, 120, 900));
            b.CompletedUTC = b.PickedUpUTC + TimeSpan.FromSeconds(Math.Max(180, (RouteKm(b.Details) ?? 4) * 1.3 / 30 * 3600));
        }

        /// <summary>DispatchStatus now: 3 Pending, 4 Dispatched, 5 Accepted, 6 PickedUp, 7 Completed, 9 Cancelled; sends the approach SMS and the receipt once.</summary>
        private int StatusOf(Booking b)
        {
            Assign(b);
            var now = Now;
            int status = b.CancelledUTC != null ? 9 : b.Vehicle == null ? 3 : now >= b.CompletedUTC ? 7 : now >= b.PickedUpUTC ? 6 : now >= b.AcceptedUTC ? 5 : now >= b.DispatchedUTC ? 4 : 3;
            var customer = St.CustomerById(b.CustomerID);
            if (status >= 5 && status <= 7 && !b.ApproachNoticeSent && customer != null)
            {
                b.ApproachNoticeSent = true;
                if ((bool?)customer.Settings["SMSOnApproach"] != false)
                    St.Send("SMS", customer.Mobile, null, $"Your WelraRen taxi {b.Vehicle.Name} ({b.Vehicle.Description}, {b.Vehicle.Registration}) is on its way.");
            }
            if (status == 7 && !b.ReceiptSent && customer != null)
            {
                b.ReceiptSent = true;
                St.Send("Email", customer.Email, $"Your WelraRen receipt for booking {b.Id}",
                    $"Fare {Money(Total(b))}, driver {b.Vehicle.DriverName}, taxi {b.Vehicle.Name}. Thank you for riding with WelraRen.");
            }
            return status;
        }

        private string StatusText(Booking b, int status) => status switch
        {
            3 when b.Vehicle == null && Now < b.StartUTC => $"Booked for {b.RequestedUTC:yyyy-MM-dd HH:mm} UTC",
            3 => "Booked - finding you a taxi",
            4 => $"Taxi {b.Vehicle.Name} dispatched",
            5 => $"Taxi {b.Vehicle.Name} is on its way, about {Minutes(0, b.PickedUpUTC)} min",
            6 => "On board",
            7 => $"Completed - {Money(Total(b))}",
            _ => "Cancelled"
        };

        /// <summary>The fare charged: the trip fare with its tip, less the promotion; the cancellation fee for a cancelled booking.</summary>
        private decimal Total(Booking b)
        {
            if (b.CancelledUTC != null)
                return b.CancellationFee;
            var tip = b.Details["Tip"] as JObject;
            decimal amount = (decimal?)tip?["Amount"] ?? 0;
            decimal tipAmount = (int?)tip?["TipType"] == 3 ? Math.Round(b.Fare * amount / 100, 2) : amount;
            return Math.Max(0, b.Fare + tipAmount - b.PromoAmount);
        }

        private decimal Share(Booking b) => Math.Round(Total(b) / (b.Splits.Count(s => s.RequestStatus == 1) + 1), 2);

        private int Minutes(double km, DateTime? until = null) =>
            (int)Math.Max(1, Math.Ceiling(until != null ? (until.Value - Now).TotalMinutes : km * 1.3 / KmPerHour * 60));

        /// <summary>The straight-line kilometres pickup → extra stops → destination, or null without both ends.</summary>
        private static double? RouteKm(JObject booking)
        {
            var points = new List<Geo> { Geo.Of(booking?["Pickup"]?["Address"]?["GEOLocation"]) };
            points.AddRange((booking?["ExtraStops"] as JArray ?? new JArray()).Select(s => Geo.Of(s?["Address"]?["GEOLocation"])).Where(g => g != null));
            points.Add(Geo.Of(booking?["Destination"]?["Address"]?["GEOLocation"]));
            if (points[0] == null || points[^1] == null)
                return null;
            return points.Zip(points.Skip(1), (a, b) => a.KmTo(b)).Sum();
        }

        private Geo VehiclePosition(Booking b, int status)
        {
            double Fraction(DateTime? from, DateTime? to) => (Now - from.Value).TotalSeconds / Math.Max(1, (to.Value - from.Value).TotalSeconds);
            var end = b.Destination ?? b.Pickup;
            return status <= 5 ? b.VehicleStart.Toward(b.Pickup, Fraction(b.AcceptedUTC, b.PickedUpUTC))
                : status == 6 ? b.Pickup.Toward(end, Fraction(b.PickedUpUTC, b.CompletedUTC)) : end;
        }

        private JObject VehicleJson(Vehicle v, Geo position, int etaMinutes) => new JObject
        {
            ["Identifier"] = v.Identifier, ["Name"] = v.Name,
            ["System"] = new JObject { ["Identifier"] = v.FleetID, ["Name"] = ServerData.Fleets.First(f => f.Id == v.FleetID).Name },
            ["Description"] = v.Description, ["CarType"] = new JObject { ["Identifier"] = v.CarTypeID, ["Name"] = ServerData.CarTypes.First(t => t.Id == v.CarTypeID).Name },
            ["Make"] = v.Make, ["Model"] = v.Model, ["Registration"] = v.Registration, ["GEOLocation"] = position.ToJson(),
            ["LastContactDateUTC"] = Now, ["VehicleETAInMinutes"] = etaMinutes, ["Heading"] = 0, ["MapIconIndex"] = 0
        };

        private static JObject IdentifierJson(Booking b) => new JObject
        {
            ["Identifier"] = b.Id, ["IsRoaming"] = b.IsRoaming, ["SystemID"] = b.SystemID, ["URLIdentifier"] = b.UrlId, ["UserBookingReference"] = "WR" + b.Id
        };

        /// <summary>The BookingStatus as the viewer sees it; an invited customer sees Invitation (13) until they answer.</summary>
        private JObject StatusJson(Booking b, Customer viewer, string token = null)
        {
            int status = StatusOf(b);
            var share = b.Splits.FirstOrDefault(s => s.Token == token || (s.UserID != null && s.UserID == viewer?.CustomerID));
            bool owner = viewer?.CustomerID == b.CustomerID;
            int shown = !owner && share?.RequestStatus == 0 && status < 7 ? 13 : status;
            var json = new JObject
            {
                ["Identifier"] = IdentifierJson(b), ["Status"] = shown, ["StatusText"] = shown == 13 ? "Invitation to split the fare" : StatusText(b, status),
                ["ShowInARushWidget"] = false, ["IsWidePickup"] = false, ["BookingOwner"] = owner, ["IsSplitPayment"] = b.Splits.Count > 0,
                ["SplitPayments"] = new JArray(b.Splits.Select(s => new JObject
                {
                    ["Token"] = s.Token, ["Mobile"] = s.Mobile, ["RequestStatus"] = s.RequestStatus, ["UserID"] = s.UserID, ["UserName"] = s.UserName,
                    ["AuthorisedAmount"] = s.RequestStatus == 1 ? Share(b) : 0
                })),
                ["Destination"] = b.Details["Destination"],
                ["BookingFare"] = new JObject { ["Total"] = status >= 7 ? Total(b) : b.Fare, ["CancellationFee"] = b.CancellationFee, ["PaymentMethod"] = b.PaymentMethod }
            };
            if (status >= 7)
                json["CompletedDateUTC"] = b.CancelledUTC ?? b.CompletedUTC;
            if (b.Vehicle != null && status != 9)
            {
                var v = b.Vehicle;
                json["StatusDetail"] = $"{v.Description}, {v.Registration}";
                json["DriverContactNumber"] = v.DriverContactNumber;
                json["Vehicle"] = VehicleJson(v, VehiclePosition(b, status), status <= 5 ? Minutes(0, b.PickedUpUTC) : 0);
                json["Driver"] = new JObject
                {
                    ["DriverContactNumber"] = v.DriverContactNumber, ["DriverName"] = v.DriverName, ["DriverPhotoExists"] = true,
                    ["DriverIdentifier"] = v.DriverIdentifier, ["AverageRating"] = 5, ["DriverNumber"] = int.Parse(v.Name), ["DriverTaxiLicenceNumber"] = "PPA-" + v.Name
                };
            }
            return json;
        }

        /// <summary>The booking as sent, with what the server added: identifier, status, car, driver, fare.</summary>
        private JObject BookingJson(Booking b, Customer viewer, string token = null)
        {
            var status = StatusJson(b, viewer, token);
            var json = (JObject)b.Details.DeepClone();
            if (!(bool)status["BookingOwner"])
                foreach (string own in new[] { "Card", "Account", "PromoCode", "CallOnApproachNumber" })
                    json.Remove(own);
            json["Identifier"] = status["Identifier"];
            json["Status"] = status["Status"];
            json["StatusText"] = status["StatusText"];
            json["CreatedDateUTC"] = b.CreatedUTC;
            json["RequestedDateUTC"] = b.RequestedUTC ?? b.CreatedUTC;
            json["BookingStatus"] = status;
            json["BookingFare"] = status["BookingFare"];
            json["BookingOwner"] = status["BookingOwner"];
            json["IsSplitPayment"] = status["IsSplitPayment"];
            json["SplitPayments"] = status["SplitPayments"];
            json["DriverRatingSubmitted"] = b.Rating != null;
            json["RCCISecurityCode"] = b.RCCISecurityCode;
            var fleet = ServerData.Fleets.First(f => f.Id == b.FleetID);
            json["System"] = new JObject { ["Identifier"] = fleet.Id, ["Name"] = fleet.Name, ["ContactNumber"] = (string)ServerData.ServiceProviders(fleet.Area)[0]["ContactNo"] };
            json["CurrencySymbol"] = "$";
            json["CurrencyCode"] = "USD";
            if (status["CompletedDateUTC"] != null)
                json["CompletedDateUTC"] = status["CompletedDateUTC"];
            if (status["Driver"] != null)
            {
                json["Driver"] = status["Driver"];
                json["VehicleDescription"] = status["Vehicle"]["Description"];
                json["VehicleRegistration"] = status["Vehicle"]["Registration"];
                json["VehicleETAInMinutes"] = status["Vehicle"]["VehicleETAInMinutes"];
            }
            return json;
        }

        /// <summary>A small driver photo: a 48x48 PNG, its colour taken from the driver's name.</summary>
        private static byte[] Png(string seed)
        {
            int hash = seed.Aggregate(17, (h, ch) => h * 31 + ch);
            byte red = (byte)(hash & 0xff), green = (byte)((hash >> 8) & 0xff), blue = (byte)((hash >> 16) & 0xff);
            const int size = 48;
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                for (int y = 0; y < size; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < size; x++)
                    {
                        bool head = Math.Pow(x - 24, 2) + Math.Pow(y - 18, 2) < 100 || (y > 32 && Math.Abs(x - 24) < 16);
                        zlib.Write(head ? new byte[] { 240, 240, 240 } : new[] { red, green, blue });
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                png.Write(BigEndian((uint)data.Length));
                png.Write(typed);
                png.Write(BigEndian(Crc32(typed)));
            }
            Chunk("IHDR", BigEndian(size).Concat(BigEndian(size)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk("IDAT", pixels.ToArray());
            Chunk("IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] BigEndian(uint value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xffffffff;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
