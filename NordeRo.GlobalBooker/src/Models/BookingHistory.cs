/*
 * Stores one customer's booking history in Realm and keeps in-memory lists of all bookings, active
 * bookings and up to five recent locations beside it. Intialize rebuilds the lists from the
 * Booking records in Realm by deserializing each record's FrozenBooking JSON. AddBooking,
 * AddSplitBooking and UpdateHistory put a clone of each new booking in memory and write the
 * original to Realm, then rebuild the recent locations and raise BookingHistoryChanged.
 * FutureBookings, CurrentBookings and PastBookings filter ActiveBookings by DisplayStatus. The
 * nested helper copies the two retrieval times into Realm and gives CustomerID as the primary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;
using Realms.Weaving;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
	/// <summary>
	/// The full history of bookings. Includes home and roaming. 
	/// </summary>
	/// <remarks>Designed to have multiple instances per app for multiple users. Historically the app has a single history object. To maintain a small change footprint, the design should assume only a go forward multi-user approach and prepare for only a single instance, but code so it can be easily augmented in the future.</remarks>
	[Preserve (AllMembers = true)]
    [Woven(typeof(BookingHistory.RealmHelper))]
	public class BookingHistory : RealmObject
	{
        /// <summary>
        /// These backing fields hold values only while the object is unmanaged; once it is in a
        /// Realm, the properties read and write Realm directly and ignore them.
        /// </summary>
        private string _customerID;

        private DateTimeOffset? _homeHistoryRetrievalTimeOffset;

        private DateTimeOffset? _roamingHistoryRetrievalTimeOffset;

		public event EventHandler BookingHistoryChanged;

	    public event EventHandler ActiveBookingsChanged;
        
        /// <summary>
        /// CustomerID is the Realm primary key, so a managed set goes through SetStringValueUnique.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        [WovenProperty]
        public string CustomerID { get { return IsManaged ? GetStringValue("CustomerID") : _customerID; } set { if (!IsManaged) { _customerID = value; RaisePropertyChanged("CustomerID"); } else SetStringValueUnique("CustomerID", value); } }

        /// <summary>
        /// Bookings is not persisted: it lives only in memory and Intialize refills it from the
        /// stored Booking records.
        /// </summary>
        [Ignored]
        public List<Booking> Bookings { get; }

		[Preserve]
        [WovenProperty]
        public DateTimeOffset? HomeHistoryRetrievalTimeOffset { get { return IsManaged ? GetNullableDateTimeOffsetValue("HomeHistoryRetrievalTimeOffset") : _homeHistoryRetrievalTimeOffset; } set { if (!IsManaged) { _homeHistoryRetrievalTimeOffset = value; RaisePropertyChanged("HomeHistoryRetrievalTimeOffset"); } else SetNullableDateTimeOffsetValue("HomeHistoryRetrievalTimeOffset", value); } }

        /// <summary>
        /// Reading gives the UTC DateTime of the stored offset. Writing uses the implicit
        /// DateTime-to-DateTimeOffset conversion, which treats a Local or Unspecified kind as local
        /// time.
        /// </summary>
        [Ignored]
        public DateTime? HomeHistoryRetrievalTime { get => HomeHistoryRetrievalTimeOffset?.UtcDateTime; set => HomeHistoryRetrievalTimeOffset = value; }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset? RoamingHistoryRetrievalTimeOffset { get { return IsManaged ? GetNullableDateTimeOffsetValue("RoamingHistoryRetrievalTimeOffset") : _roamingHistoryRetrievalTimeOffset; } set { if (!IsManaged) { _roamingHistoryRetrievalTimeOffset = value; RaisePropertyChanged("RoamingHistoryRetrievalTimeOffset"); } else SetNullableDateTimeOffsetValue("RoamingHistoryRetrievalTimeOffset", value); } }

        [Ignored]
        public DateTime? RoamingHistoryRetrievalTime { get => RoamingHistoryRetrievalTimeOffset?.UtcDateTime; set => RoamingHistoryRetrievalTimeOffset = value; }

        [Preserve]
		public BookingHistory()
		{
            // Every list starts empty, so the derived properties and AddToRecentOnce can run on a
            // fresh object; Realm's helper also builds instances through this constructor.
            Bookings = new List<Booking>();
            ActiveBookings = new List<Booking>();
            RecentLocations = new List<BookingLocation>();
			_sortedBookingsByCreation = new List<Booking>();
		}

		public void Intialize(Realm realm)
		{		
			// With a null realm the list is null and the loop is skipped, but AddToRecentOnce
			// still runs.
			var bookings = realm?.All<Booking>().ToList();
			if (bookings?.Count > 0)
			{
				foreach (Booking booking in bookings)
				{
                    try
                    {
						// The in-memory lists receive this unmanaged copy rebuilt from the stored
						// JSON, not the Realm-managed record.
						var bk = JsonConvert.DeserializeObject<Booking>(booking.FrozenBooking);
                        using (var transaction = realm.BeginWrite())
                        {
                            // A managed object can only be changed inside a write transaction, so
                            // the stored record's Identifier is replaced with a clone of the
                            // deserialized one here.
                            booking.Identifier = bk.Identifier?.Clone() as BookingIdentifier;
                            transaction.Commit();
                        }
						// The duplicate check compares each list entry's BkIdentifier with the
						// record's identifier string, plus the roaming flag.
						if (Bookings?.FirstOrDefault(b => (b.BkIdentifier == booking.Identifier.Identifier && b.Identifier?.IsRoaming == booking.Identifier?.IsRoaming)) == null)
							Bookings?.Add(bk);
						// Only these five statuses count as active. For example, a booking whose
						// status is PickedUp goes into both Bookings and ActiveBookings.
						if (bk?.Status == DispatchStatus.Pending
						    || bk?.Status == DispatchStatus.Accepted
							|| bk?.Status == DispatchStatus.PickedUp
							|| bk?.Status == DispatchStatus.Dispatched
							|| bk?.Status == DispatchStatus.Updating)
                        {
                            if (ActiveBookings?.FirstOrDefault(b => (string.CompareOrdinal(b.Identifier?.Identifier, booking.Identifier?.Identifier) == 0 && b.Identifier?.IsRoaming == booking.Identifier?.IsRoaming)) == null)
                                ActiveBookings.Add(bk);
						}
                    }
                    catch (Exception ex)
                    {
                        // A booking that fails to load is logged and skipped, and the loop moves
                        // on to the next one.
                        Console.WriteLine(ex);
                    }

				}
				// This is raised with a null sender, and only when Realm held at least one
				// booking.
				BookingHistoryChanged?.Invoke(null, null);
			}
			AddToRecentOnce();
		}

		/// <summary>
		/// Returns the in-memory booking, either the entry that already matches on identifier
		/// string and roaming flag or a new clone. The passed-in booking itself is what gets
		/// written to Realm.
		/// </summary>
		public Booking AddBooking(Booking booking, Realm realm)
		{
			Booking bookingObject = null;
            try
            {
                FrozenBooking frozenBooking = new FrozenBooking(booking);
				bookingObject = Bookings?.FirstOrDefault(b => (string.CompareOrdinal(b.Identifier?.Identifier, booking.Identifier?.Identifier) == 0 && b.Identifier?.IsRoaming == booking.Identifier?.IsRoaming));

				if (bookingObject == null)
				{
					// The clone and the original get the same FrozenBooking JSON, so Intialize can
					// later rebuild the clone from the Realm record.
					bookingObject = booking.Clone() as Booking;
					bookingObject.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
					booking.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
					Bookings?.Add(bookingObject);
					realm.Write(() =>
					{
						// Passing false for update means Realm adds a new record rather than
						// updating an existing one.
						realm.Add(booking, false);
					});
				}
                // DispatchStatus.Updating will leave it as is since it is only used at the booking detail level to prevent actions during update.
                if (booking?.Status == DispatchStatus.PickedUp
                    || booking?.Status == DispatchStatus.Accepted
                    || booking?.Status == DispatchStatus.Dispatched
                    || booking?.Status == DispatchStatus.Pending
                    || booking?.Status == DispatchStatus.Updating)
                {
                    // Equals on BookingIdentifier compares the identifier string ordinally plus
                    // the roaming flag, the same key used for Bookings.
                    if (ActiveBookings?.FirstOrDefault(b => (b.Identifier.Equals(booking.Identifier))) == null)
                        ActiveBookings?.Add(bookingObject);
				}
				
                AddToRecentOnce();

                BookingHistoryChanged?.Invoke(null, null);

            }
            catch (Exception e)
            {
                //Default when not context is provided.
                GlobalBookerModel.Instance.LogMessage("AddBooking :" + e.StackTrace, LogType.Error, null, true);
            }

			// If an exception is thrown before bookingObject is assigned, this returns null.
			return bookingObject;

		}

		/// <summary>
		/// Follows the AddBooking flow, but adds the booking to ActiveBookings whatever its status,
		/// and does not catch exceptions.
		/// </summary>
		public Booking AddSplitBooking(Booking booking, Realm realm)
		{
			FrozenBooking frozenBooking = new FrozenBooking(booking);
			var bookingObject = Bookings?.FirstOrDefault(b => (string.CompareOrdinal(b.Identifier?.Identifier, booking.Identifier?.Identifier) == 0 && b.Identifier?.IsRoaming == booking.Identifier?.IsRoaming));

			if (bookingObject == null)
			{
				bookingObject = booking.Clone() as Booking;
				bookingObject.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
				booking.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
				Bookings?.Add(bookingObject);
				realm.Write(() =>
				{
					realm.Add(booking, false);
				});
			}
            if (ActiveBookings?.FirstOrDefault(b => (b.Identifier.Equals(booking.Identifier))) == null)
				ActiveBookings?.Add(bookingObject);
            AddToRecentOnce();

            BookingHistoryChanged?.Invoke(null, null);
            return bookingObject;
		}

        public void UpdateHistory(List<Booking> bookings, Realm realm, bool isHome, DateTime updateTime)
		{
            // The home or roaming retrieval time is stamped in its own transaction before any
            // booking is processed, so an empty list still updates it.
            using (var transaction = realm.BeginWrite())        
            {
                if (isHome)
					HomeHistoryRetrievalTime = updateTime;
				else
					RoamingHistoryRetrievalTime = updateTime;
				transaction.Commit();
			}

			foreach (Booking booking in bookings)
			{
                FrozenBooking frozenBooking = new FrozenBooking(booking);
				var bookingObject = Bookings?.FirstOrDefault(b => ((string.CompareOrdinal(b.Identifier?.Identifier, booking.Identifier?.Identifier) == 0) && b.Identifier?.IsRoaming == booking.Identifier?.IsRoaming));
				// A booking that is already in memory by identifier and roaming flag is neither
				// cloned nor written to Realm again.
				if (bookingObject == null)
                {
                    bookingObject = booking.Clone() as Booking;
					booking.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
                    Bookings?.Add(bookingObject);
                    realm.Write(() =>
                    {
                        realm.Add(booking, false);
                    });
                }
				// DispatchStatus.Updating only stored in FrozenBooking for some reason.
				if (booking?.Status == DispatchStatus.PickedUp
					|| booking?.Status == DispatchStatus.Accepted
					|| booking?.Status == DispatchStatus.Dispatched
					|| booking?.Status == DispatchStatus.Pending
					|| booking?.Status == DispatchStatus.Updating)
				{
                    if (ActiveBookings?.FirstOrDefault(b => (b.Identifier.Equals(booking.Identifier))) == null)
						ActiveBookings?.Add(bookingObject);
				}
			}
            // The recent locations are rebuilt and the event raised only when the list had
            // entries.
            if (bookings?.Count > 0)
            {
                AddToRecentOnce();
                BookingHistoryChanged?.Invoke(null, null);
            }
		}

	    /// <summary>
	    /// This one list is reused on every rebuild: it is cleared and refilled from Bookings each
	    /// time, so no new list is allocated.
	    /// </summary>
	    private readonly List<Booking> _sortedBookingsByCreation;

		/// <remarks>Compiles a speedy list of 5 (or less) recently used locations (pickup or destination) based on the most recent bookings in history for the location HomeScreenAddress. This will include the pickup location of the most recent booking (bookings are date sorted when paged down from the service) plus the destination location (if it exists). It will cycle through the remaining history adding the next pickup location and then destination until we reach 5 locations.Duplicate locations are not added.</remarks> 
		private void AddToRecentOnce()
		{
		    if (Bookings == null)
				return;

		    _sortedBookingsByCreation.Clear();
		    _sortedBookingsByCreation.AddRange(Bookings);

			// Sorts newest first. For example, with a created on Jan 1 and b on Jan 3, Compare(b,
			// a) is positive, so a sorts after b. Any pair where either date is missing compares
			// as equal.
			_sortedBookingsByCreation.Sort((a, b) => { if (b.CreatedDateUTC.HasValue && a.CreatedDateUTC.HasValue) return DateTime.Compare(b.CreatedDateUTC.Value, a.CreatedDateUTC.Value); return 0; });

		    if (_sortedBookingsByCreation == null)
				return;

		    RecentLocations.Clear();

		    foreach (Booking booking in _sortedBookingsByCreation)
			{
			    // The limit is checked before the pickup and again before the destination. With
			    // four locations already held, a booking's pickup makes five and its destination
			    // is skipped.
			    if (RecentLocations.Count >= 5)
					break;

                // Duplicates are matched on the upper-cased HomeScreenAddress. CompareOrdinal
                // treats two nulls as equal, so only one location without an address is kept.
                if (RecentLocations?.FirstOrDefault(loc => string.CompareOrdinal(loc?.Address?.HomeScreenAddress?.ToUpper(), booking.Pickup?.Address?.HomeScreenAddress?.ToUpper()) == 0) == null)
					RecentLocations.Add(booking.Pickup);

			    if (RecentLocations.Count >= 5)
					break;

                if (booking.Destination != null && RecentLocations?.FirstOrDefault(loc => string.CompareOrdinal(loc?.Address?.HomeScreenAddress?.ToUpper(), booking.Destination?.Address?.HomeScreenAddress?.ToUpper()) == 0) == null)
					RecentLocations.Add(booking.Destination);
			}
		}

        [Ignored]
        public List<Booking> FutureBookings 
        { 
            get 
            { 
                // When ActiveBookings is null, the Count test is false and the null-conditional
                // Where makes the result null, not an empty list.
                return ActiveBookings?.Count == 0 ? new List<Booking>() : ActiveBookings?.Where(b => (b.DisplayStatus == DispatchStatus.Future)).ToList(); 
            } 
        }

        [Ignored]
        public List<Booking> PastBookings
        {
            get 
            {
                List<Booking> pastBookings = new List<Booking>();
                // Past bookings are the active ones displayed as Past, plus every booking in
                // Bookings that is not in ActiveBookings.
                if (ActiveBookings?.Count > 0)
                {
                    pastBookings.AddRange(ActiveBookings?.Where(b => (b.DisplayStatus == DispatchStatus.Past)));
                    var selectedActiveBookings = Bookings.Except(ActiveBookings);
                    pastBookings.AddRange(selectedActiveBookings);
                    return pastBookings;
                }
                else
                {
                    // With no active bookings, the Bookings list itself is returned rather than a
                    // copy, so a caller that changes it changes the history.
                    return Bookings;
                }
            }


        } 

        [Ignored]
        public List<Booking> CurrentBookings 
        { 
            get 
            {
				// Current bookings are active ones whose DisplayStatus is neither Future nor Past.
				return ActiveBookings?.Count == 0 ? new List<Booking>() : ActiveBookings?.Where(b => (b.DisplayStatus != DispatchStatus.Future && b.DisplayStatus != DispatchStatus.Past)).ToList(); 
            } 
        }

        /// <summary>
        /// The setter is public, so callers can replace the active list; the three derived
        /// properties always read the list that is current at the time.
        /// </summary>
        [Ignored]
        public IList<Booking> ActiveBookings { get; set; }

        [Ignored]
        public List<BookingLocation> RecentLocations { get; private set; }

        public void HistoryUpdated()
        {
            // Unlike the internal raises, which pass null, this passes this object as the sender.
            BookingHistoryChanged?.Invoke(this, null);

        }

		public void ActiveBookingsUpdated()
		{
			ActiveBookingsChanged?.Invoke(this, null);

		}
        private class RealmHelper : IRealmObjectHelper
        {
            public RealmObject CreateInstance() => new BookingHistory();

            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                var obj = (BookingHistory)instance;
                
                // By this point the object is managed, so each property assignment writes its
                // unmanaged field's value into Realm. The update and skipDefaults arguments are
                // not used.
                obj.HomeHistoryRetrievalTimeOffset = obj._homeHistoryRetrievalTimeOffset;
                obj.RoamingHistoryRetrievalTimeOffset = obj._roamingHistoryRetrievalTimeOffset;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                var obj = (BookingHistory)instance;

                // The primary key is always available: CustomerID is returned and the method
                // reports true.
                value = obj.CustomerID;
                return true;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
    }
}
