/*
 * Holds one fleet service's booking settings as an object that Realm persists and that also goes
 * to and from JSON. Payment methods are stored as ints in PaymentMethodsInt and
 * DefaultPaymentMethodInt, which Realm keeps and JSON skips. The enum-typed PaymentMethods and
 * DefaultPaymentMethod properties convert those ints on every read and write, and they are the
 * forms that appear in JSON. The get-only lists are created in the constructor and are only ever
 * cleared and refilled, never replaced. Clone builds a detached copy, Update overwrites this
 * instance from another one, and PaymentMethodDescription turns a payment method into display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
	[Preserve(AllMembers = true)]
	public class FleetServiceSettings : RealmObject, ICloneable
	{
		[JsonIgnore]
		[Preserve]
		public int ParentHash { get; set; }
		[Preserve]
		public string Name { get; set; }
		[Preserve]
		public string Identifier { get; set; }
		[Preserve]
		public bool PreferredServiceEnabled { get; set; }
		[Preserve]
		public string PreferredServiceMessage { get; set; }
		[Preserve]
		public float? PreferredServiceMinimumFare { get; set; }
		[Preserve]
		public bool FixedPriceBidEnabled { get; set; }
		[Preserve]
		public int? FixedPriceBidRange { get; set; }
		[JsonIgnore]
		public List<int> PaymentMethodsInt { get; }
		[Ignored]
		public List<BookingPaymentMethod> PaymentMethods
		{
			// Builds a new list on each read, so adding to the returned list changes nothing
			// stored, and an empty store reads as null rather than as an empty list.
			get => PaymentMethodsInt?.Count > 0
					? (from i in PaymentMethodsInt
					   select (BookingPaymentMethod)i)
					.ToList()
					: null;
			set
			{
				// Clearing first makes assignment a full replace, and a null or empty value leaves
				// the store empty; setting [Card, Cash] stores the two matching ints in that
				// order.
				PaymentMethodsInt.Clear();

				if (!(value?.Count > 0)) return;

				foreach (var paymentMethod in value)
					PaymentMethodsInt.Add((int)paymentMethod);
			}
		}
		/// <summary>
		/// Stored int form of DefaultPaymentMethod, which is zero on a new object and reads back as
		/// the enum member whose value is zero.
		/// </summary>
		[JsonIgnore]
		[Preserve]
		public int DefaultPaymentMethodInt { get; set; }
		public BookingPaymentMethod DefaultPaymentMethod
		{
			get => (BookingPaymentMethod)DefaultPaymentMethodInt;
			set => DefaultPaymentMethodInt = (int)value;
		}
		[Preserve]
		public bool TipsEnabled { get; set; }
		public List<string> CarTypeIdentifiers { get; }
		public List<BookingPaymentFacility> BookingPaymentFacilities { get; }
		[Preserve]
		public bool OutloadTargetSelectionEnabled { get; set; }

		[Preserve]
		public FleetServiceSettings()
		{
			PaymentMethodsInt = new List<int>();
			CarTypeIdentifiers = new List<string>();
			BookingPaymentFacilities = new List<BookingPaymentFacility>();
		}

		/// <summary>
		/// The first facility whose PaymentFacility matches wins, and its Label is returned as it
		/// is, even when that Label is null. Otherwise the text comes from Android string
		/// resources, and None and any unlisted value both fall back to the cash text.
		/// </summary>
		public string PaymentMethodDescription(BookingPaymentMethod paymentMethod)
		{
			var bookingPaymentFacility = BookingPaymentFacilities?.FirstOrDefault(pf => pf.PaymentFacility == paymentMethod);

			if (bookingPaymentFacility is BookingPaymentFacility paymentFacility)
				return paymentFacility.Label;

			switch (paymentMethod)
			{
				case BookingPaymentMethod.None:
				case BookingPaymentMethod.Cash:
					return Android.App.Application.Context.GetString(Resource.String.cash);
				case BookingPaymentMethod.Account:
					return Android.App.Application.Context.GetString(Resource.String.account);
				case BookingPaymentMethod.Card:
					return Android.App.Application.Context.GetString(Resource.String.card);
				case BookingPaymentMethod.Other:
					return Android.App.Application.Context.GetString(Resource.String.other);
				default:
					return Android.App.Application.Context.GetString(Resource.String.cash);
			}
		}

		/// <summary>
		/// Returns a new instance that no Realm manages, and ParentHash is not copied. Car type ids
		/// and payment-method ints go into the clone's own lists, but BookingPaymentFacilities
		/// entries are added as the same objects, whereas Update clones each facility.
		/// </summary>
		public object Clone()
		{
			var clone = new FleetServiceSettings
			{
				Name = Name?.Clone() as string,
				Identifier = Identifier?.Clone() as string,
				PreferredServiceEnabled = PreferredServiceEnabled,
				PreferredServiceMessage = PreferredServiceMessage?.Clone() as string,
				PreferredServiceMinimumFare = PreferredServiceMinimumFare,
				FixedPriceBidEnabled = FixedPriceBidEnabled,
				FixedPriceBidRange = FixedPriceBidRange,
				DefaultPaymentMethod = DefaultPaymentMethod,
				TipsEnabled = TipsEnabled,
				OutloadTargetSelectionEnabled = OutloadTargetSelectionEnabled
			};

			if (CarTypeIdentifiers?.Count > 0)
				foreach (var carTypeIdentifier in CarTypeIdentifiers)
					clone.CarTypeIdentifiers?.Add(carTypeIdentifier);
			if (BookingPaymentFacilities?.Count > 0)
				foreach (var bookingPaymentFacility in BookingPaymentFacilities)
					clone.BookingPaymentFacilities.Add(bookingPaymentFacility);
			if (PaymentMethods?.Count <= 0)
				return clone;

			// Copies the raw ints, not the enum list, so the clone stores exactly the same values.
			foreach (var paymentMethodInt in PaymentMethodsInt)
				clone.PaymentMethodsInt.Add(paymentMethodInt);

			return clone;
		}

		/// <summary>
		/// Overwrites this instance member by member from the argument, does nothing when the
		/// argument is null, and leaves ParentHash unchanged. While this object is managed by a
		/// Realm, the call needs an open write transaction.
		/// </summary>
		public void Update(FleetServiceSettings fleetServiceSettings)
		{
			if (fleetServiceSettings == null)
				return;
			Name = fleetServiceSettings.Name?.Clone() as string;
			Identifier = fleetServiceSettings.Identifier?.Clone() as string;
			PreferredServiceEnabled = fleetServiceSettings.PreferredServiceEnabled;
			PreferredServiceMessage = fleetServiceSettings.PreferredServiceMessage?.Clone() as string;
			PreferredServiceMinimumFare = fleetServiceSettings.PreferredServiceMinimumFare;
			FixedPriceBidEnabled = fleetServiceSettings.FixedPriceBidEnabled;
			FixedPriceBidRange = fleetServiceSettings.FixedPriceBidRange;
			// Goes through the enum setter, which clears this store before refilling it from the
			// list the source's getter has just built.
			PaymentMethods = fleetServiceSettings.PaymentMethods;

			DefaultPaymentMethod = fleetServiceSettings.DefaultPaymentMethod;
			TipsEnabled = fleetServiceSettings.TipsEnabled;
			// The lists are cleared and refilled in place because they are get-only.
			CarTypeIdentifiers?.Clear();
			foreach (var carTypeIdentifier in fleetServiceSettings.CarTypeIdentifiers)
				CarTypeIdentifiers?.Add(carTypeIdentifier?.Clone() as string);
			BookingPaymentFacilities?.Clear();
			foreach (var bookingPaymentFacility in fleetServiceSettings?.BookingPaymentFacilities)
				BookingPaymentFacilities?.Add(bookingPaymentFacility?.Clone() as BookingPaymentFacility);
			OutloadTargetSelectionEnabled = fleetServiceSettings.OutloadTargetSelectionEnabled;
		}
	}
}
