/*
 * Holds a customer's default booking choices as a plain cloneable object outside Realm. Clone
 * makes a new instance, while Update overwrites this one in place from another.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
	public class CustomerBookingDefaults : ICloneable
	{
		public BookingPaymentMethod PaymentMethod { get; set; }
		public string FleetID { get; set; }
		public string CarTypeID { get; set; }
		public bool IsAccountAvailable { get; set; }
		public bool AllowFreeFormCostCentre { get; set; }
		public bool AllowFreeFormRemarks { get; set; }
		public bool OrderReferenceNumberRequired { get; set; }
		public int? PreferredDriverNumber { get; set; }
		public string TipID { get; set; }
		public BookingFareType FareType { get; set; }

		/// <summary>
		/// Copies all ten properties into a new instance; value types and enums are copied by
		/// value, and strings go through Clone.
		/// </summary>
		public object Clone()
		{
			return new CustomerBookingDefaults()
			{
				PaymentMethod = PaymentMethod,
				FleetID = FleetID?.Clone() as string,
				CarTypeID = CarTypeID?.Clone() as string,
				IsAccountAvailable = IsAccountAvailable,
				AllowFreeFormCostCentre = AllowFreeFormCostCentre,
				AllowFreeFormRemarks = AllowFreeFormRemarks,
				OrderReferenceNumberRequired = OrderReferenceNumberRequired,
				PreferredDriverNumber = PreferredDriverNumber,
				TipID = TipID?.Clone() as string,
				FareType = FareType
			};
		}

		/// <summary>
		/// Replaces every property, including with nulls from the source, and needs no transaction
		/// since the class is not a Realm object. A null argument throws NullReferenceException.
		/// </summary>
		public void Update(CustomerBookingDefaults bookingDefaults)
		{
			PaymentMethod = bookingDefaults.PaymentMethod;
			FleetID = bookingDefaults.FleetID?.Clone() as string;
			CarTypeID = bookingDefaults.CarTypeID?.Clone() as string;
			IsAccountAvailable = bookingDefaults.IsAccountAvailable;
			AllowFreeFormCostCentre = bookingDefaults.AllowFreeFormCostCentre;
			AllowFreeFormRemarks = bookingDefaults.AllowFreeFormRemarks;
			OrderReferenceNumberRequired = bookingDefaults.OrderReferenceNumberRequired;
			PreferredDriverNumber = bookingDefaults.PreferredDriverNumber;
			TipID = bookingDefaults.TipID?.Clone() as string;
			FareType = bookingDefaults.FareType;
		}
	}
}
