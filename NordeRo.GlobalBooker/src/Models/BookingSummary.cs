/*
 * Captures a booking's fleet, car type, requested time, time zone, pickup and destination by
 * copying them from a BookingDetails, so later edits to that booking do not change the summary.
 */
using System;
using NordeRo.GlobalBooker.Utils;

namespace NordeRo.GlobalBooker.Models
{
	public class BookingSummary
	{
		public NameIdentifierPair Fleet { get; set; }
		public NameIdentifierPair CarType { get; set; }

		public DateTime? RequestedDateUTC { get; set; }
		public DateTime? RequestedDateLocal { get; set; }
        
		public TimeZone TimeZoneInfo { get; set; }
        
		public BookingLocation Pickup { get; set; }
		public BookingLocation Destination { get; set; }
		public BookingLocation[] ExtraStops { get; set; }
        
		public string Route { get; set; }

		public BookingSummary() { }

		/// <summary>
		/// RequestedDateLocal, ExtraStops and Route are left null; a null booking throws
		/// NullReferenceException.
		/// </summary>
		public BookingSummary(BookingDetails booking)
		{
			this.Fleet = booking.Fleet?.Clone() as NameIdentifierPair;
			this.CarType = booking.CarType?.Clone() as NameIdentifierPair;
			// For NextAvailable bookings, the requested time is the moment the summary is built,
			// in UTC, rather than the booking's stored value.
			this.RequestedDateUTC = booking.RequestedDateType == BookingDateType.NextAvailable ? DateTime.UtcNow : booking.RequestedDateUTC;
			this.TimeZoneInfo = booking.TimeZoneInfo?.Clone() as TimeZone;
			this.Pickup = booking.Pickup?.Clone() as BookingLocation;
			this.Destination = booking.Destination?.Clone() as BookingLocation;
		}
	}
}
