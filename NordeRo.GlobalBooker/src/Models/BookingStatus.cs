/*
 * Holds the live dispatch state of one booking, including its driver, vehicle, fare, destination
 * and split payments, and turns that state into display text. Clone builds a separate copy: nested
 * objects are copied through their own Clone, and the split-payment list through a JSON round
 * trip. Update merges a newer status into this instance in place. Nested objects that exist on
 * both sides are updated rather than replaced, so references held elsewhere see the new values.
 * Split payments are merged by mobile number unless the booking is completed. DisplayStatus is
 * kept apart from Status, and neither method sets it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using NordeRo.GlobalBooker.Utils;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
	public class BookingStatus : ICloneable
	{
		public BookingIdentifier Identifier { get; set; }

		public DispatchStatus Status { get; set; }
		public string StatusText { get; set; }
		public string StatusDetail { get; set; }

		public string DriverContactNumber { get; set; }

		public VehicleDetails Vehicle { get; set; }

		public bool ShowInARushWidget { get; set; }

		public Driver Driver { get; set; }

		public BookingFare BookingFare { get; set; }

		public bool IsWidePickup { get; set; }

		public List<SplitPayment> SplitPayments { get; set; }

		/// <summary>
		/// When incoming JSON omits this property, Json.NET fills it with true from the
		/// DefaultValue attribute instead of leaving it false, so payloads without it read as
		/// owned.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Populate)]
		[DefaultValue(true)]
		public bool BookingOwner { get; set; }

		public bool IsSplitPayment { get; set; }

		public DateTime? CompletedDateUTC { get; set; }

		public BookingLocation Destination { get; set; }

		public string RouteStaticMapUrl { get; set; }

		/// <summary>
		/// Not serialized and independent of Status; Clone gives the copy the enum's default, and
		/// Update leaves it as it is, so it must be set separately before DisplayStatusText is
		/// read.
		/// </summary>
		[JsonIgnore]
		public DispatchStatus DisplayStatus { get; set; }
		[JsonIgnore]
		public string DisplayStatusText
		{
			get
			{
				// Nine states prefer the server's StatusText when it is not blank and otherwise
				// fall back to a localised resource string. Creating, Cancelling, Future and Past
				// always use the local string, and any other value yields status_unknown. Pending,
				// Dispatched and Future all show status_booked.
				switch (DisplayStatus)
				{
					case DispatchStatus.Pending:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_booked) : StatusText;
					case DispatchStatus.PickedUp:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_picked_up) : StatusText;
					case DispatchStatus.Completed:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_completed) : StatusText;
					case DispatchStatus.Cancelled:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_cancelled) : StatusText;
					case DispatchStatus.NoPickup:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_no_pickup) : StatusText;
					case DispatchStatus.Accepted:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_accepted) : StatusText;
					case DispatchStatus.Dispatched:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_booked) : StatusText;
					case DispatchStatus.AutoDiscard:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_auto_discard) : StatusText;
					case DispatchStatus.New:
						return string.IsNullOrWhiteSpace(StatusText) ? Android.App.Application.Context.GetString(Resource.String.status_new) : StatusText;
					case DispatchStatus.Creating:
						return Android.App.Application.Context.GetString(Resource.String.status_creating);
					case DispatchStatus.Cancelling:
						return Android.App.Application.Context.GetString(Resource.String.status_cancelling);
					case DispatchStatus.Future:
						return Android.App.Application.Context.GetString(Resource.String.status_booked);
					case DispatchStatus.Past:
						return Android.App.Application.Context.GetString(Resource.String.status_past);
				}

				return Android.App.Application.Context.GetString(Resource.String.status_unknown);
			}
		}

		public object Clone()
		{
			List<SplitPayment> splitPaymentsCopy = null;

			// A null or empty list leaves the copy's SplitPayments null; otherwise the round trip
			// creates new SplitPayment objects, so edits to the copy's payments do not reach this
			// instance.
			if (SplitPayments != null && SplitPayments.Count > 0)
			{
				string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(SplitPayments);
				splitPaymentsCopy = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SplitPayment>>(jsonString);
			}

			return new BookingStatus
			{
				Identifier = this.Identifier?.Clone() as BookingIdentifier,
				Status = this.Status,
				StatusText = this.StatusText?.Clone() as string,
				StatusDetail = this.StatusDetail?.Clone() as string,
				DriverContactNumber = this.DriverContactNumber?.Clone() as string,
				Vehicle = this.Vehicle?.Clone() as VehicleDetails,
				ShowInARushWidget = this.ShowInARushWidget,
				Driver = this.Driver?.Clone() as Driver,
				BookingFare = this.BookingFare?.Clone() as BookingFare,
				IsWidePickup = this.IsWidePickup,
				CompletedDateUTC = this.CompletedDateUTC,
				Destination = this.Destination?.Clone() as BookingLocation,
				RouteStaticMapUrl = this.RouteStaticMapUrl?.Clone() as string,
				BookingOwner = this.BookingOwner,
				IsSplitPayment = this.IsSplitPayment,
				SplitPayments = splitPaymentsCopy,

			};
		}

		/// <summary>
		/// Update - copies the values of another booking status into this one.
		/// </summary>
		/// <param name="bookingStatus">Booking status.</param>
		public void Update(BookingStatus bookingStatus)
		{
			// A null source is ignored; otherwise every field below takes the source's value,
			// nulls included.
			if (bookingStatus == null) return;
			
			// When both sides are present, the object is updated in place so existing references
			// to it stay current; a null source clears the field, and a null target receives a
			// clone. Vehicle, Driver, BookingFare and Destination follow the same pattern.
			if (this.Identifier != null)
			{
				if (bookingStatus.Identifier != null) this.Identifier.Update(bookingStatus.Identifier);
				else this.Identifier = null;
			}
			else this.Identifier = bookingStatus.Identifier?.Clone() as BookingIdentifier;

			// Assigned before the split-payment block, whose Completed check reads this.Status and
			// therefore sees the incoming status.
			this.Status = bookingStatus.Status;
			this.StatusText = bookingStatus.StatusText?.Clone() as string;
			this.StatusDetail = bookingStatus.StatusDetail?.Clone() as string;

			this.DriverContactNumber = bookingStatus.DriverContactNumber?.Clone() as string;

			if (this.Vehicle != null)
			{
				if (bookingStatus.Vehicle != null)
					this.Vehicle.Update(bookingStatus.Vehicle);
				else
					this.Vehicle = null;
			}
			else this.Vehicle = bookingStatus.Vehicle?.Clone() as VehicleDetails;

			this.ShowInARushWidget = bookingStatus.ShowInARushWidget;

			if (this.Driver != null)
			{
				if (bookingStatus.Driver != null) this.Driver.Update(bookingStatus.Driver);
				else this.Driver = null;
			}
			else this.Driver = bookingStatus.Driver?.Clone() as Driver;

			if (this.BookingFare != null)
			{
				if (bookingStatus.BookingFare != null) this.BookingFare.Update(bookingStatus.BookingFare);
				else this.BookingFare = null;
			}
			else this.BookingFare = bookingStatus.BookingFare?.Clone() as BookingFare;

			this.IsWidePickup = bookingStatus.IsWidePickup;

			this.CompletedDateUTC = bookingStatus.CompletedDateUTC;

			if (this.Destination != null)
			{
				if (bookingStatus.Destination != null) this.Destination.Update(bookingStatus.Destination);
				else this.Destination = null;
			}
			else this.Destination = bookingStatus.Destination?.Clone() as BookingLocation;

			this.RouteStaticMapUrl = bookingStatus.RouteStaticMapUrl?.Clone() as string;
			this.BookingOwner = bookingStatus.BookingOwner;
			this.IsSplitPayment = bookingStatus.IsSplitPayment;

			// Taken when this list is null or empty and the incoming one is not empty. A null
			// incoming list also passes, since null != 0, and its round trip sets this list to
			// null. A non-empty current list paired with an empty incoming list matches neither
			// branch and is kept unchanged.
			if ((this.SplitPayments == null || this.SplitPayments.Count == 0) && (bookingStatus.SplitPayments?.Count != 0))
			{
				string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(bookingStatus.SplitPayments);
				this.SplitPayments = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SplitPayment>>(jsonString);
			}
			else if (this.SplitPayments != null && this.SplitPayments.Count != 0 && bookingStatus.SplitPayments?.Count != 0)
			{
				//if status is completed we should get that final information from the confirmed booking, status is overwritten by confirmed details so this will also refresh split payment status and amount
				if (this.Status == DispatchStatus.Completed)
				{
					string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(bookingStatus.SplitPayments);
					this.SplitPayments = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SplitPayment>>(jsonString);
				}
				else
				{
					//update and remove scenario
					List<SplitPayment> toRemove = new List<SplitPayment>();
					// Merge keyed on Mobile with ordinal comparison. Each current entry takes
					// Token, RequestStatus and AuthorisedAmount from the first incoming entry with
					// the same Mobile, or is queued for removal if none matches. For example,
					// current A,B and incoming B,C refresh B, remove A and later append C. With a
					// null incoming list, every entry is removed.
					foreach (SplitPayment splitPayment in this.SplitPayments)
					{
						List<SplitPayment> updateList = bookingStatus.SplitPayments?.FindAll(payment => string.CompareOrdinal(payment.Mobile, splitPayment.Mobile) == 0);
						if (updateList?.Count >= 1)
						{
							SplitPayment updateSplitPayment = updateList.First();
							if (string.CompareOrdinal(splitPayment.Token, updateSplitPayment.Token) != 0) splitPayment.Token = updateSplitPayment.Token?.Clone() as string;
							if (splitPayment.RequestStatus != updateSplitPayment.RequestStatus)
								splitPayment.RequestStatus = updateSplitPayment.RequestStatus;
							if (splitPayment.AuthorisedAmount != updateSplitPayment.AuthorisedAmount)
								splitPayment.AuthorisedAmount = updateSplitPayment.AuthorisedAmount;
						}
						else
						{
							//if it is not in update list then remove it from current list
							toRemove.Add(splitPayment);
						}
					}

					// Removal happens after the loop because removing from this.SplitPayments
					// while enumerating it would throw.
					if (toRemove?.Count > 0)
					{
						foreach (SplitPayment splitPayment in toRemove)
							this.SplitPayments?.Remove(splitPayment);
					}

					//get new additions
					List<SplitPayment> newAdditions = bookingStatus?.SplitPayments?.Where(sp => this.SplitPayments.All(p => string.CompareOrdinal(p.Mobile, sp.Mobile) != 0))?.ToList();
					// Additions are the incoming entries whose Mobile matches no remaining entry;
					// they are added as the same objects, not copies, so they stay shared with the
					// source status.
					if (newAdditions?.Count > 0)
					{
						this.SplitPayments.AddRange(newAdditions);
						// Sorts by Mobile in descending ordinal order, e.g. "0411" before "0400".
						// An entry with an empty Mobile compares equal to every other entry, so
						// where it lands is up to the sort. Sorting runs only when something was
						// added.
						this.SplitPayments.Sort((a,b) => string.IsNullOrEmpty(b.Mobile) ? 0 : (!string.IsNullOrEmpty(a.Mobile) ? string.CompareOrdinal(b.Mobile, a.Mobile) : 0));
					}
				}

			}
		}
	}
}
