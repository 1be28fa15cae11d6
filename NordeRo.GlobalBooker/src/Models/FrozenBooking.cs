/*
 * Captures a Booking as a separate snapshot object, with a plain property for each booking detail
 * that JSON can serialize. The copy constructor reads every listed member of the given booking. It
 * passes reference members through their own Clone and copies value types, enums and a few strings
 * directly. Split payments and tracking contacts are kept as raw JSON text and parsed on each read
 * by computed properties. BookingStatus is never taken from the booking: each instance starts with
 * a new one from the parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
	public class FrozenBooking
	{
		/// <summary>
		/// Creates the get-only ExtraStops list and a fresh BookingStatus, so both exist on every
		/// instance, including those built by the copy constructor through this().
		/// </summary>
		public FrozenBooking()
		{
			ExtraStops = new List<BookingLocation>();
			BookingStatus = new BookingStatus();
		}

		/// <summary>
		/// Expects booking and its ExtraStops to be non-null, and a null booking fails at the first
		/// member read.
		/// </summary>
		public FrozenBooking(Booking booking) : this()
		{
			Fleet = booking.Fleet?.Clone() as NameIdentifierPair;
			CarType = booking.CarType?.Clone() as NameIdentifierPair;
			RequestedDateUTC = booking.RequestedDateUTC;
			RequestedDateLocal = booking.RequestedDateLocal;
			TimeZoneInfo = booking.TimeZoneInfo?.Clone() as TimeZone;
			Pickup = booking.Pickup?.Clone() as BookingLocation;
			Destination = booking.Destination?.Clone() as BookingLocation;
			// ExtraStops is get-only, so each stop is cloned one by one into the existing list,
			// and a null stop stays null.
			ExtraStops?.Clear();
			foreach (var bookingLocation in booking.ExtraStops)
				ExtraStops?.Add(bookingLocation?.Clone() as BookingLocation);
			PaymentMethod = booking.PaymentMethod;
			Account = booking.Account?.Clone() as BookingAccount;
			AlternateAccount = booking.AlternateAccount?.Clone() as AlternateAccount;
			Card = booking.Card?.Clone() as CreditCardRegistration;
			Tip = booking.Tip?.Clone() as TipInfo;
			IsPreferredService = booking.IsPreferredService;
			CurrencySymbol = booking.CurrencySymbol?.Clone() as string;
			CurrencyCode = booking.CurrencyCode?.Clone() as string;
			IsPreferredDriver = booking.IsPreferredDriver;
			RouteStaticMapUrl = booking.RouteStaticMapUrl?.Clone() as string;
			CashOnlyEnabled = booking.CashOnlyEnabled;
			Options = booking.Options?.Clone() as BookingOptions;
			CallOnApproachNumber = booking.CallOnApproachNumber?.Clone() as string;
			PromoCode = booking.PromoCode?.Clone() as string;
			Price = booking.Price?.Clone() as BookingPrice;
			Driver = booking.Driver?.Clone() as Driver;
			PreferredDriverNumber = booking.PreferredDriverNumber?.Clone() as string;
			FixedPriceQuoteReference = booking.FixedPriceQuoteReference?.Clone() as string;
			FixedPriceEnabled = booking.FixedPriceEnabled;
			ReturnTripBookingIdentifier = booking.ReturnTripBookingIdentifier?.Clone() as BookingIdentifier;
			OriginalTripBookingIdentifier = booking.OriginalTripBookingIdentifier?.Clone() as BookingIdentifier;
			CoPaymentMethod = booking.CoPaymentMethod;
			Identifier = booking.Identifier?.Clone() as BookingIdentifier;
			TimeOffsetMinutes = booking.TimeOffsetMinutes;
			RCCISecurityCode = booking.RCCISecurityCode?.Clone() as string;
			// Status is copied, but BookingStatus keeps the new instance from the parameterless
			// constructor.
			Status = booking.Status;
			StatusText = booking.StatusText?.Clone() as string;
			BookingOwner = booking.BookingOwner;
			IsSplitPayment = booking.IsSplitPayment;
			// The JSON text is copied as it is, and SplitPayments parses it again on every read.
			SplitPaymentsJson = booking.SplitPaymentsJson;
			CreatedDateUTC = booking.CreatedDateUTC;
			VehicleDescription = booking.VehicleDescription?.Clone() as string;
			VehicleRegistration = booking.VehicleRegistration?.Clone() as string;
			VehicleETAInMinutes = booking.VehicleETAInMinutes;
			DriverRatingSubmitted = booking.DriverRatingSubmitted;
			System = booking.System?.Clone() as ServiceProvider;
			BookingFare = booking.BookingFare?.Clone() as BookingFare;
			CompletedDateUTC = booking.CompletedDateUTC;
			Route = booking?.Route?.Clone() as string;
			TrackingContactsJson = booking?.TrackingContactsJson?.Clone() as string;
		}

		public NameIdentifierPair Fleet { get; set; }
		public NameIdentifierPair CarType { get; set; }
		public DateTime? RequestedDateUTC { get; set; }
		public DateTime? RequestedDateLocal { get; set; }
		public TimeZone TimeZoneInfo { get; set; }
		public BookingLocation Pickup { get; set; }
		public BookingLocation Destination { get; set; }
		/// <summary>
		/// Get-only, so the list can be filled or emptied but never replaced.
		/// </summary>
		public List<BookingLocation> ExtraStops { get; }
		public BookingPaymentMethod PaymentMethod { get; set; }
		public BookingAccount Account { get; set; }
		public AlternateAccount AlternateAccount { get; set; }
		public CreditCardRegistration Card { get; set; }
		public TipInfo Tip { get; set; }
		public bool IsPreferredService { get; set; }
		public string CurrencySymbol { get; set; }
		public string CurrencyCode { get; set; }
		public bool IsPreferredDriver { get; set; }
		public string RouteStaticMapUrl { get; set; }
		public bool CashOnlyEnabled { get; set; }
		public BookingOptions Options { get; set; }
		public string CallOnApproachNumber { get; set; }
		public string PromoCode { get; set; }
		public BookingPrice Price { get; set; }
		public Driver Driver { get; set; }
		public string PreferredDriverNumber { get; set; }
		public string FixedPriceQuoteReference { get; set; }
		public bool FixedPriceEnabled { get; set; }
		public BookingIdentifier ReturnTripBookingIdentifier { get; set; }
		public BookingIdentifier OriginalTripBookingIdentifier { get; set; }
		/// <summary>
		/// Serialized under the name PaymentMethod_CoPayment instead of the property name.
		/// </summary>
		[JsonProperty("PaymentMethod_CoPayment")]
		public BookingPaymentMethod? CoPaymentMethod { get; set; }
		public BookingIdentifier Identifier { get; set; }
		public int TimeOffsetMinutes { get; set; }
		public string RCCISecurityCode { get; set; }
		public DispatchStatus Status { get; set; }
		public string StatusText { get; set; }
		public bool BookingOwner { get; set; }
		public bool IsSplitPayment { get; set; }
		/// <summary>
		/// Each read parses the JSON and returns a new list, so changes to the returned list are
		/// not kept; blank JSON, or the JSON null, yields an empty list.
		/// </summary>
		public List<SplitPayment> SplitPayments => !string.IsNullOrWhiteSpace(SplitPaymentsJson) ? JsonConvert.DeserializeObject<SplitPayment[]>(SplitPaymentsJson)?.ToList() ?? new List<SplitPayment>() : new List<SplitPayment>();
		public string SplitPaymentsJson { get; set; }
		public DateTime? CreatedDateUTC { get; set; }
		public string VehicleDescription { get; set; }
		public string VehicleRegistration { get; set; }
		public double? VehicleETAInMinutes { get; set; }
		public bool DriverRatingSubmitted { get; set; }
		public ServiceProvider System { get; set; }
		public BookingFare BookingFare { get; set; }
		/// <summary>
		/// Unlike the other dates this one is not nullable, so a snapshot made with the
		/// parameterless constructor holds DateTime.MinValue until it is set.
		/// </summary>
		public DateTime CompletedDateUTC { get; set; }
		public BookingStatus BookingStatus { get; set; }
		public string Route { get; set; }
		/// <summary>
		/// Parses TrackingContactsJson into a new list on every read, and blank text gives an empty
		/// list, so edits to the returned list are not kept.
		/// </summary>
		public List<TrackLorlaZaData> TrackingContacts => !string.IsNullOrWhiteSpace(TrackingContactsJson) ? JsonConvert.DeserializeObject<TrackLorlaZaData[]>(TrackingContactsJson).ToList() : new List<TrackLorlaZaData>();
		public string TrackingContactsJson { get; set; }
	}
}
