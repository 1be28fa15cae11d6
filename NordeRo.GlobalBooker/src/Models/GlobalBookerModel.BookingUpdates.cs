/*
 * Sends booking-related requests to the server and applies the results to the in-memory booking,
 * the BookingHistory lists and the Realm-stored record. The requests cover trip ratings, split
 * payments, status polling, tracking contacts, booking edits and split-payment replies. Each
 * public method builds request data, picks the home or roaming host, attaches OnSuccess and
 * OnFailed handlers and then calls Execute, so results reach the caller only through those
 * handlers and the callbacks they invoke. Most handlers change shared booking state under
 * _bookingHistoryLock and refresh the stored record by serializing a FrozenBooking snapshot inside
 * a Realm write transaction. BookingStatusUpdate reposts _bookingStatusUpdateRunnable on
 * _bookingStatusUpdateHandler each time it runs, which keeps a status poll going.
 * CreateNotificationChannel registers the app's notification channel on Android 8.0 and later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Android.Content;
using Android.OS;
using Android.Util;
using AndroidX.Core.App;
using Java.Util.Concurrent;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.Customer;
using Newtonsoft.Json;
using Realms;
using XamarinApp = Xamarin.Essentials.Platform;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        /// <summary>
        /// Sends a driver rating and reports one user-facing message through callbackAction. If the
        /// success handler receives something other than a RateTripResponse, the callback is not
        /// invoked at all.
        /// </summary>
        public void RateTrip(Booking booking, int rating, int? ratingIdentifier, string comments, Action<string> callbackAction)
		{
			var requestData = new TripRatingRequestData()
				{
					Comments = comments,
					Identifier = booking.Identifier?.Clone() as BookingIdentifier,
					Rating = rating,
					RatingIdentifier = ratingIdentifier
				};
            // Only an identifier with IsRoaming true selects HostRoaming; a null identifier or
            // IsRoaming false sends the rating to HostHome. Setting Delegate to this model links
            // the request to this IWebAPIRequest implementation.
            var tripRatingRequest = new RateTripRequest((booking.Identifier?.IsRoaming ?? false) ? RequestType.HostRoaming : RequestType.HostHome, requestData) {Delegate = this};

            tripRatingRequest.OnSuccess += (apiRequest, response) =>
            {
                if (response is RateTripResponse tripRatingResponse)
				{
					if (response.Success)
					{
						string message;

						// The in-memory flag is set inside the lock before the stored lookup. If
						// the record is missing or the write throws, the loaded booking still
						// shows the rating as submitted.
						lock (_bookingHistoryLock)
						{
							booking.DriverRatingSubmitted = true;

							try
							{
								// The stored record is matched on BkIdentifier against the
								// identifier's Identifier value. Because the lookup sits inside
								// the try, any exception here is logged and does not stop the
								// callback.
								var bookingSource = _customerRealm.All<Booking>().FirstOrDefault(b => b.BkIdentifier == booking.Identifier.Identifier);
								if (bookingSource != null)
								{
                                    //store object after update
									using(var trans = _customerRealm.BeginWrite())
									{
                                        // The snapshot is taken after DriverRatingSubmitted was
                                        // set above, so the serialized JSON and the
                                        // DriverRatingSubmitted column are both written as true in
                                        // the same transaction.
                                        var tempBooking = new FrozenBooking(booking);
										bookingSource.DriverRatingSubmitted = true;
                                        bookingSource.FrozenBooking = JsonConvert.SerializeObject(tempBooking);
										trans.Commit();
									}
								}
							}
							catch (Exception exc)
							{
								// Only the stack trace is logged. Execution continues and the
								// thank-you message is still delivered.
								LogMessage("RateTrip :" + exc.StackTrace, LogType.Error);
							}
						}

						// The thank-you text is the default message. It is replaced only when the
						// server sends at least one non-blank message.
						message = XamarinApp.AppContext.Resources.GetString(Resource.String.thanks_for_your_feedback);

						if(response.Messages?.Length > 0)
						{
							// Non-blank server messages are joined with "\n\r", and the separator
							// is added only once the builder already holds text. For example,
							// ["A", " ", "B"] becomes "A\n\rB" with no leading separator.
							var builder = new StringBuilder();
							foreach (var msg in response.Messages)
							{
								if (string.IsNullOrWhiteSpace(msg))
									continue;

								builder.Append(!string.IsNullOrWhiteSpace(builder.ToString()) ? "\n\r" + msg : msg);
							}
							// If every message was blank, the builder stays empty and the
							// thank-you text is kept.
							if (!string.IsNullOrWhiteSpace(builder?.ToString()))
								message = builder.ToString();
						}

						callbackAction?.Invoke(message);
					}
					else
					{
						// A server-side failure uses the generic text unless ErrorMessage has
						// non-whitespace content. In that case ErrorMessage is passed as is,
						// without trimming.
						var message = XamarinApp.AppContext.Resources.GetString(Resource.String.unable_to_process_request);
						if (!string.IsNullOrWhiteSpace(response.ErrorMessage?.Trim()))
							message = response.ErrorMessage;
						callbackAction?.Invoke(message);
					}
                }
            };

            // A transport-level failure carries no server text, so the generic "unable to process"
            // string is returned.
            tripRatingRequest.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke(XamarinApp.AppContext.Resources.GetString(Resource.String.unable_to_process_request));
            };

            // Execute comes last so both handlers are attached before any result can arrive.
            tripRatingRequest.Execute();
        }

        /// <summary>
        /// Asks the home host to split a booking's payment among the given mobile numbers. On
        /// success it applies the returned BookingStatus to the matching history entry and stored
        /// record. The parameterless callback runs on failure and on any response of the expected
        /// type, so it signals completion, not success.
        /// </summary>
        public void RequestSplitPayment(BookingIdentifier identifier, List<string> splitContacts,
            Action callbackAction)
        {
            var requestData = new SplitPaymentRequestData
            {
                Identifier = identifier?.Clone() as BookingIdentifier,
                MobileNumbers = splitContacts?.Clone()
            };

            // Unlike the other methods here, this request goes to HostHome without checking the
            // booking's location or roaming flag.
            var splitPaymentRequest = new SplitPaymentsRequest(RequestType.HostHome, requestData) {Delegate = this};

            splitPaymentRequest.OnSuccess += (apiRequest, response) =>
            {
                if (response is SplitPaymentsResponse splitPaymentResponse)
				{
                    // This flag controls whether HistoryUpdated is raised after the lock is
                    // released. It is set only when the returned status differs from the in-memory
                    // one.
                    var updateDispatcher = false;

                    if (response.Success && response.Response is BookingStatus bookingStatus)
                    {
                        lock (_bookingHistoryLock)
                        {
                            // The Realm query and the history list are read inside the lock, so
                            // they cannot change while the status is applied.
                            var bookings = _customerRealm.All<Booking>();
                            var currentList = BookingHistory?.Bookings;

                            try
                            {
                                var status = bookingStatus.Status;
                                var bookingSource =
                                    bookings.FirstOrDefault(b => b.BkIdentifier == identifier.Identifier);
                                // The in-memory booking is matched with Identifier.Equals on the
                                // whole identifier object. The stored record above is matched on
                                // the raw Identifier value alone.
                                var booking = currentList?.FirstOrDefault(b => b.Identifier.Equals(identifier));

                                // If no booking matches, booking?.Status is null, so any non-null
                                // returned status counts as a change and listeners are still
                                // notified.
                                if (status != booking?.Status)
                                    updateDispatcher = true;

                                if(booking!=null)
                                {
                                    // The first status received is stored as a clone. Later
                                    // statuses are merged into the existing BookingStatus object
                                    // through Update, so that object instance is kept.
                                    if (booking.BookingStatus == null)
                                        booking.BookingStatus = bookingStatus?.Clone() as BookingStatus;
                                    else
                                        booking.BookingStatus.Update(bookingStatus);

                                    booking.Status = bookingStatus.Status;
                                    // StatusUpdated runs here, before the driver, vehicle and
                                    // StatusText fields below are applied. Anything it triggers
                                    // therefore sees the status change but the earlier driver and
                                    // vehicle values.
                                    booking.StatusUpdated();

                                    if (bookingStatus.Driver != null)
                                    {
                                        if (booking.Driver == null)
                                            booking.Driver = bookingStatus.Driver.Clone() as Driver;
                                        else
                                            booking.Driver.Update(bookingStatus.Driver);
                                    }

                                    if (bookingStatus.Vehicle != null)
                                    {
                                        // Description and registration are filled only when blank,
                                        // so values already on the booking are kept. The ETA is
                                        // replaced whenever the response carries a vehicle.
                                        if (string.IsNullOrWhiteSpace(booking.VehicleDescription))
                                            booking.VehicleDescription = bookingStatus.Vehicle.Description;

                                        if (string.IsNullOrWhiteSpace(booking.VehicleRegistration))
                                            booking.VehicleRegistration = bookingStatus.Vehicle.Registration;

                                        booking.VehicleETAInMinutes = bookingStatus.Vehicle.VehicleETAInMinutes;
                                    }

                                    booking.StatusText = bookingStatus.StatusText?.Clone() as string;
                                }

                                // The snapshot is taken after all in-memory changes, so the stored
                                // JSON matches what the UI now holds.
                                var jsonBooking = new FrozenBooking(booking);

                                if (bookingSource != null)
                                {
                                    using (var trans = _customerRealm.BeginWrite())
                                    {
                                        bookingSource.FrozenBooking = JsonConvert.SerializeObject(jsonBooking);
                                        // The Status column is written next to the JSON in the
                                        // same transaction, so queries on the column agree with
                                        // the snapshot.
                                        bookingSource.Status = bookingStatus?.Status ?? bookingSource.Status;
                                        trans.Commit();
                                    }
                                }

                                // A booking that the new status makes inactive is removed from
                                // ActiveBookings and its listeners are told. The booking itself
                                // stays in the full history list.
                                if (booking != null && (!booking.IsActive))
                                {
                                    BookingHistory.ActiveBookings.Remove(booking);
                                    BookingHistory.ActiveBookingsUpdated();
                                }
                            }
                            catch (Exception exc)
                            {
                            }
                        }
                    }

                    // HistoryUpdated is raised after the lock is released, so its listeners do not
                    // run while holding _bookingHistoryLock.
                    if (updateDispatcher) 
                        BookingHistory?.HistoryUpdated();

                    // The caller is notified last, after the history listeners have run.
                    callbackAction?.Invoke();
                }
            };

            splitPaymentRequest.OnFailed += apiRequest =>
            {
                callbackAction?.Invoke();
            };

            splitPaymentRequest.Execute();
        }

        /// <summary>
        /// Fetches one booking's status, applies it, and schedules the next run of
        /// _bookingStatusUpdateRunnable. Every path through the method posts exactly one delayed
        /// run. When the call comes from a push, pending posts are removed first, so the push does
        /// not leave a second poll queued beside the new one.
        /// </summary>
        public void BookingStatusUpdate(Booking booking, bool isPushUpdate = false)
        {
            if (isPushUpdate)
                _bookingStatusUpdateHandler.RemoveCallbacks(_bookingStatusUpdateRunnable);

            // When not logged in, no request is sent, but a run is still posted 15 seconds ahead,
            // so polling resumes on its own after login.
            if(LoginState == LoginState.LoggedIn)
            {
                // IsHomeLocation decides the host from the pickup's geolocation. The
                // null-conditional chain passes null when any part of the pickup is missing.
                if(IsHomeLocation(booking?.Pickup?.Address?.GEOLocation))
                {
                    var statusRequest = new StatusRequest(RequestType.HostHome, booking?.BkIdentifier) {Delegate = this};

                    statusRequest.OnSuccess += (apiRequest, response) =>
                    {
                        if (response is StatusResponse statusResponse)
                        {
                            if (response.Success)
                            {
                                var doUpdate = false;
                                if (statusResponse.Response is BookingStatus bookingStatus)
                                {
                                    lock (_bookingHistoryLock)
                                    {
                                        var bookings = _customerRealm.All<Booking>();
                                        var currentList = BookingHistory?.Bookings;

                                        try
                                        {
                                            // The booking to update is found from the identifier
                                            // in the response, not from the booking argument. The
                                            // response's own booking is the one that gets changed.
                                            var identifier = bookingStatus?.Identifier?.Clone() as BookingIdentifier;
                                            var status = bookingStatus.Status;
                                            var bookingSource =
                                                bookings.FirstOrDefault(b => b.BkIdentifier == identifier.Identifier);
                                            var booking =
                                                currentList?.FirstOrDefault(b => b.Identifier.Equals(identifier));

                                            // As in RequestSplitPayment, a booking missing from
                                            // the current list counts as changed, so
                                            // HistoryUpdated is raised.
                                            if (status != booking?.Status)
                                                doUpdate = true;

                                            if(booking!=null)
                                            {
                                                if (booking.BookingStatus == null)
                                                    booking.BookingStatus = (bookingStatus?.Clone() as BookingStatus);
                                                else
                                                    booking.BookingStatus.Update(bookingStatus);
                                                // In this home branch, StatusUpdated is deferred
                                                // until after the stored write and the
                                                // ActiveBookings update, so it sees every field from
                                                // this response.
                                                booking.Status = bookingStatus.Status;
                                                booking.StatusText = bookingStatus.StatusText?.Clone() as string;

                                                if (bookingStatus.Driver != null)
                                                {
                                                    if (booking.Driver == null)
                                                        booking.Driver = bookingStatus.Driver.Clone() as Driver;
                                                    else
                                                        booking.Driver.Update(bookingStatus.Driver);
                                                }

                                                if (bookingStatus.Vehicle != null)
                                                {
                                                    if (string.IsNullOrWhiteSpace(booking.VehicleDescription))
                                                        booking.VehicleDescription = bookingStatus.Vehicle.Description;

                                                    if (string.IsNullOrWhiteSpace(booking.VehicleRegistration))
                                                        booking.VehicleRegistration =
                                                            bookingStatus.Vehicle.Registration;

                                                    booking.VehicleETAInMinutes =
                                                        bookingStatus.Vehicle.VehicleETAInMinutes;
                                                }
                                            }

                                            var jsonBooking = new FrozenBooking(booking);
                                            if (bookingSource != null)
                                            {
                                                using (var trans = _customerRealm.BeginWrite())
                                                {
                                                    bookingSource.FrozenBooking = JsonConvert.SerializeObject(jsonBooking);
                                                    // The home branch also writes the Status and
                                                    // StatusText columns next to the JSON snapshot. The
                                                    // roaming branch below writes only Status.
                                                    bookingSource.Status = bookingStatus.Status;
                                                    bookingSource.StatusText = bookingStatus.StatusText?.Clone() as string;
                                                    trans.Commit();
                                                }
                                            }

                                            if (booking?.IsActive == false)
                                            {
                                                BookingHistory.ActiveBookings.Remove(booking);
                                                BookingHistory.ActiveBookingsUpdated();
                                            }

                                            // Runs after all fields are set and the record is
                                            // stored. A null booking skips it.
                                            booking?.StatusUpdated();

                                            // The payment check runs only in the home branch,
                                            // inside the lock, and receives the booking even when
                                            // it was not found (null).
                                            CheckPaymentStatusForBooking(booking);
                                        }
                                        catch (Exception exc)
                                        {
                                        }
                                    }

                                }

                                // Raised outside the lock, as in the other handlers.
                                if (doUpdate)
                                    BookingHistory?.HistoryUpdated();
                            }
                        }
                    };

                    // A failed poll is ignored. The next run is posted below whatever the outcome,
                    // because PostDelayed runs right after Execute and does not wait for the
                    // response.
                    statusRequest.OnFailed += apiRequest =>
                    {
                    };

                    statusRequest.Execute();
                }
                else
                {
                    // The roaming branch repeats the home-branch handling against HostRoaming.
                    var statusRequest = new StatusRequest(RequestType.HostRoaming, booking.BkIdentifier) {Delegate = this};

                    statusRequest.OnSuccess += (apiRequest, response) =>
                    {
                        if (response is StatusResponse statusResponse)
                        {
                            if (response.Success)
                            {
                                var doUpdate = false;
                                if (statusResponse.Response is BookingStatus bookingStatus)
                                {
                                    lock (_bookingHistoryLock)
                                    {
                                        var bookings = _customerRealm.All<Booking>();
                                        var currentList = BookingHistory?.Bookings;

                                        try
                                        {
                                            // As in the home branch, the target booking comes from
                                            // the response's identifier.
                                            var identifier = bookingStatus?.Identifier?.Clone() as BookingIdentifier;
                                            var status = bookingStatus.Status;
                                            var bookingSource =
                                                bookings.FirstOrDefault(b => b.BkIdentifier == identifier.Identifier);
                                            var booking =
                                                currentList?.FirstOrDefault(b => b.Identifier.Equals(identifier));

                                            // As in the home branch, a booking missing from the
                                            // current list counts as changed, so listeners are
                                            // notified; FrozenBooking below throws on it, so the
                                            // stored copy is not updated.
                                            if (!doUpdate && !(status == booking?.Status))
                                                doUpdate = true;

                                            if (booking != null && bookingStatus != null)
                                            {
                                                if (booking.BookingStatus == null)
                                                    booking.BookingStatus = bookingStatus?.Clone() as BookingStatus;
                                                else
                                                    booking.BookingStatus.Update(bookingStatus);

                                                booking.Status = bookingStatus.Status;
                                                // Here StatusUpdated runs right after Status is set
                                                // and before the driver, vehicle and StatusText
                                                // fields are applied, unlike the home branch.
                                                booking.StatusUpdated();

                                                if (bookingStatus.Driver != null)
                                                {
                                                    if (booking.Driver == null)
                                                        booking.Driver = bookingStatus.Driver.Clone() as Driver;
                                                    else
                                                        booking.Driver.Update(bookingStatus.Driver);
                                                }

                                                if (bookingStatus.Vehicle != null)
                                                {
                                                    if (string.IsNullOrWhiteSpace(booking.VehicleDescription))
                                                        booking.VehicleDescription = bookingStatus.Vehicle.Description;

                                                    if (string.IsNullOrWhiteSpace(booking.VehicleRegistration))
                                                        booking.VehicleRegistration =
                                                            bookingStatus.Vehicle.Registration;

                                                    booking.VehicleETAInMinutes =
                                                        bookingStatus.Vehicle.VehicleETAInMinutes;
                                                }

                                                booking.StatusText = bookingStatus.StatusText?.Clone() as string;
                                            }

                                            // The snapshot reflects the in-memory changes made
                                            // just above.
                                            var freezeBooking = new FrozenBooking(booking);
                                            if (bookingSource != null)
                                            {
                                                using (var trans = _customerRealm.BeginWrite())
                                                {
                                                    bookingSource.FrozenBooking = JsonConvert.SerializeObject(freezeBooking);
                                                    bookingSource.Status = bookingStatus.Status;
                                                    // Only FrozenBooking and Status are written here.
                                                    // The StatusText column keeps its stored value.
                                                    trans.Commit();
                                                }
                                            }

                                            // A booking that becomes inactive leaves
                                            // ActiveBookings, as in the home branch.
                                            if (booking?.IsActive == false)
                                            {
                                                BookingHistory.ActiveBookings.Remove(booking);
                                                BookingHistory.ActiveBookingsUpdated();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                        }
                                    }
                                }

                                // Raised outside the lock, as in the other handlers.
                                if (doUpdate)
                                    BookingHistory?.HistoryUpdated();
                            }
                        }
                    };

                    statusRequest.OnFailed += apiRequest =>
                    {
                    };

                    statusRequest.Execute();
                }

                // The remote setting is in seconds, so 10 gives 10000 ms. A value of 0 falls back
                // to 15000 ms, the same delay used when logged out.
                var statusUpdateIntervalMilliseconds = RemoteSettings.ForegroundStatusUpdateIntervalSeconds * 1000;
                if (statusUpdateIntervalMilliseconds == 0)
                    statusUpdateIntervalMilliseconds = 15000;

                // The delay is counted from when the request was sent, not from when its response
                // arrives.
                _bookingStatusUpdateHandler.PostDelayed(_bookingStatusUpdateRunnable, statusUpdateIntervalMilliseconds);
            }
            else
                _bookingStatusUpdateHandler.PostDelayed(_bookingStatusUpdateRunnable, 15000);
        }

        /// <summary>
        /// Adds mobile numbers to a booking's live-tracking contacts on the server. On success it
        /// appends them to the local contact list and stores the list. A null callback argument
        /// means success, and the generic "unable to process" string means failure.
        /// </summary>
        public void AddTrackLorlaZaNumbersForBooking(List<string> contactNumbers, Booking booking, Action<string> callbackAction)
        {
            var isHomeLocationBooking = IsHomeLocation(booking?.Pickup?.Address?.GEOLocation);

			var requestData = new TrackLorlaZaLiveBookingPhoneNumberRequestData()
			{
				BookingID = Convert.ToInt64(booking?.Identifier?.Identifier),
				MobileNumbers = contactNumbers,
				ODIAction = TrackLorlaZaAction.Add
			};

            // The host depends on the pickup location here, not on the identifier's IsRoaming flag
            // as in RateTrip.
            var requestType = isHomeLocationBooking ? RequestType.HostHome : RequestType.HostRoaming;
            var trackLorlaZaRequest = new TrackLorlaZaLiveBookingPhoneNumbersRequest(requestType, requestData) { Delegate = this };

            trackLorlaZaRequest.OnSuccess += (apiRequest, response) =>
            {
                if (response is TrackLorlaZaLiveBookingPhoneNumbersResponse trackLorlaZaResponse)
				{
					// Success requires a MessageResponse payload. A successful response with any
					// other payload is reported to the caller as a failure.
					if (trackLorlaZaResponse.Success && trackLorlaZaResponse.Response is MessageResponse messageResponse)
					{
						lock (_bookingHistoryLock)
						{
							var bookings = _customerRealm.All<Booking>();
							var currentList = BookingHistory?.Bookings;

							try
							{
								var bookingSource =
									bookings.FirstOrDefault(b => b.BkIdentifier == booking.BkIdentifier);
								var currentBooking =
									currentList?.FirstOrDefault(b => b.Identifier.Equals(booking.Identifier));

                                // Contacts change only when the booking is in the current list. If
                                // it is not, nothing is stored, yet the callback still reports
                                // success with null.
                                if(currentBooking!=null)
                                {
                                    // The new list starts from clones of the argument booking's
                                    // contacts, not the history entry's, and then appends one
                                    // entry per number. Nothing is deduplicated: [A] plus
                                    // ["B","B"] gives [A, B, B].
                                    var newList = new List<TrackLorlaZaData>();

                                    foreach (var contact in booking?.TrackingContacts)
                                    {
                                        newList.Add(contact?.Clone() as TrackLorlaZaData);
                                    }

                                    foreach(var num in contactNumbers)
                                    {
                                        var newContact = new TrackLorlaZaData()
                                        {
                                            Mobile = num
                                        };

                                        newList.Add(newContact);
                                    }

                                    // The same JSON is assigned to the history entry and to the
                                    // argument booking, which may be separate instances, so both
                                    // show the new contacts.
                                    currentBooking.TrackingContactsJson = JsonConvert.SerializeObject(newList);
                                    booking.TrackingContactsJson = JsonConvert.SerializeObject(newList);

                                    // The snapshot is taken from the history entry after its
                                    // contact JSON was set, so the stored JSON includes the new
                                    // numbers.
                                    var jsonBooking = new FrozenBooking(currentBooking);
                                    if (bookingSource != null)
                                    {
                                        using (var trans = _customerRealm.BeginWrite())
                                        {
                                            bookingSource.FrozenBooking = JsonConvert.SerializeObject(jsonBooking);
                                            // The TrackingContactsJson column is written next to
                                            // the snapshot so the two agree.
                                            bookingSource.TrackingContactsJson = currentBooking.TrackingContactsJson?.Clone() as string;
                                            trans.Commit();
                                        }
                                    }
                                }
								
							}
							catch (Exception exc)
							{
							}
						}

						// Success is reported after the lock is released, whether or not the local
						// list was changed.
						callbackAction?.Invoke(null);
					}
					else
						callbackAction?.Invoke(XamarinApp.AppContext.Resources.GetString(Resource.String.unable_to_process_request));
				}
				else
					callbackAction?.Invoke(XamarinApp.AppContext.Resources.GetString(Resource.String.unable_to_process_request));
			};

			trackLorlaZaRequest.OnFailed += apiRequest =>
			{
				callbackAction?.Invoke(XamarinApp.AppContext.Resources.GetString(Resource.String.unable_to_process_request));
			};

			trackLorlaZaRequest.Execute();
		}

		/// <summary>
		/// Sends tip, price, preferred-service and remark changes for a booking. On success it
		/// applies the server's status and some of the values locally, stores the booking, and
		/// reports response.Success with a message. Unlike the other handlers, this one does not
		/// take _bookingHistoryLock.
		/// </summary>
		public void UpdateBooking(Booking booking, TipInfo tipInfo, BookingPrice price, bool preferredService, NameIdentifierPair pickupRemark, NameIdentifierPair destinationRemark, Action<bool, string> callbackAction)
		{
			var isHomeLocationBooking = IsHomeLocation(booking?.Pickup?.Address?.GEOLocation);
			var requestData = new UpdateBookingRequestData
			{
                PickupRemarks = pickupRemark?.Clone() as NameIdentifierPair,
                DropoffRemarks = destinationRemark?.Clone() as NameIdentifierPair,
                Identifier = booking.Identifier?.Clone() as BookingIdentifier,
                IsPreferredService = preferredService,
                Price = price?.Clone() as BookingPrice,
				Tip = tipInfo?.Clone() as TipInfo
			};
			// The host is chosen from the pickup location, as in the tracking-contact request.
			var updateBookingRequest = new UpdateRequest(isHomeLocationBooking ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };

			updateBookingRequest.OnSuccess += (apiRequest, response) =>
			{
				// The message stays empty when the response is not an UpdateResponse, and the
				// callback is still invoked with response.Success.
				var updateMessage = string.Empty;

				if (response is UpdateResponse updateBookingResponse)
				{
					if (response.Success &&
					    response.Response is UpdateBookingResponseData updateBookingResponseData)
					{

						// The returned BookingStatus replaces the booking's object outright rather
						// than being merged as in status polling. DisplayStatus is then reset to
						// the new Status.
						booking.BookingStatus = updateBookingResponseData.BookingStatus;
						booking.BookingStatus.DisplayStatus = booking.BookingStatus.Status;
						// The tip takes precedence. When both a tip and a price were sent, only
						// the tip is copied onto the booking; the price is applied only when no
						// tip was given.
						if (tipInfo != null)
							booking.Tip = tipInfo.Clone() as TipInfo;
						else if (price != null)
							booking.Price = price.Clone() as BookingPrice;

						// Only the pickup remark is copied locally. The destination remark is sent
						// to the server but not applied to the booking here.
						if (pickupRemark != null)
	                        booking.Pickup.Remark = pickupRemark.Clone() as NameIdentifierPair;

	                    try
	                    {
	                        // Any exception from the lookup or the write is written to the
	                        // console, and the success message is still returned.
	                        var bookingSource = _customerRealm.All<Booking>().FirstOrDefault(b => b.BkIdentifier == booking.Identifier.Identifier);
	                        if (bookingSource != null)
	                        {
	                            using (var trans = _customerRealm.BeginWrite())
	                            {
	                                var tempBooking = new FrozenBooking(booking);

	                                // This update path keeps DriverRatingSubmitted on the
	                                // stored record in step with the booking.
	                                bookingSource.DriverRatingSubmitted = booking.DriverRatingSubmitted;
	                                bookingSource.FrozenBooking = JsonConvert.SerializeObject(tempBooking);
	                                trans.Commit();
	                            }
	                        }
	                    }
	                    catch (Exception e)
	                    {
	                        Console.WriteLine(e);
	                    }


	                    // The success text is replaced by the joined server messages when any are
	                    // non-blank, using the same "\n\r" joining as RateTrip.
	                    updateMessage = XamarinApp.AppContext.Resources.GetString(Resource.String.booking_update_success);
						if(response.Messages?.Length > 0)
						{
							var builder = new StringBuilder();
							foreach (var msg in response.Messages)
							{
								if (string.IsNullOrWhiteSpace(msg))
									continue;

								builder.Append(!string.IsNullOrWhiteSpace(builder.ToString()) ? "\n\r" + msg : msg);
							}
							if (!string.IsNullOrWhiteSpace(builder?.ToString()))
								updateMessage = builder.ToString();
						}
					}
	                else
	                {
	                    // On a server-side failure, a non-blank ErrorMessage is trimmed and
	                    // replaces the generic failure text.
	                    updateMessage = XamarinApp.AppContext.Resources.GetString(Resource.String.booking_update_failed);
	                    if(!string.IsNullOrWhiteSpace(response.ErrorMessage?.Trim()))
	                        updateMessage = response.ErrorMessage?.Trim();
	                }
				}
				
				callbackAction?.Invoke(response.Success, updateMessage);
			};

			// A transport failure reports false with the generic failure text.
			updateBookingRequest.OnFailed += apiRequest =>
			{
				callbackAction?.Invoke(false, XamarinApp.AppContext.Resources.GetString(Resource.String.booking_update_failed));
			};

			updateBookingRequest.Execute();
		}

		/// <summary>
		/// Replies to a split-payment request identified by token, with requestStatus as the reply.
		/// The callback receives the booking on every outcome. When requestStatus is StatusUpdate,
		/// onStatusUpdateEventHandler is also raised, after the callback, on both success and
		/// failure.
		/// </summary>
		public void UpdateBooking(Booking booking, string token, SplitPaymentRequestStatusType requestStatus, EventHandler<Booking> onStatusUpdateEventHandler, Action<bool, string, Booking> callbackAction)
		{
			// Handles a response: the generic failure text is the default, replaced by a success
			// text, joined server messages, or a trimmed server error.
			void HandleResponse(WebAPIRequest apiRequest, WebAPIResponse response)
			{
				var updateMessage = XamarinApp.AppContext.Resources.GetString(Resource.String.booking_update_failed);
				if (response is UpdateResponse updateBookingResponse)
				{
					if (updateBookingResponse.Success && updateBookingResponse.Response is UpdateBookingResponseData updateBookingResponseData)
					{
						// As in the other overload, the booking's status is replaced and
						// DisplayStatus reset. This path writes nothing to the Realm record.
						booking.BookingStatus = updateBookingResponseData.BookingStatus;
						booking.BookingStatus.DisplayStatus = booking.BookingStatus.Status;
						updateMessage = XamarinApp.AppContext.Resources.GetString(Resource.String.updated_split_payment_success);

						if (updateBookingResponse.Messages?.Length > 0)
						{
							var builder = new StringBuilder();
							foreach (var msg in updateBookingResponse.Messages)
							{
								if (string.IsNullOrWhiteSpace(msg))
									continue;

								builder.Append(!string.IsNullOrWhiteSpace(builder.ToString()) ? "\n\r" + msg : msg);
							}

							if (!string.IsNullOrWhiteSpace(builder.ToString()))
								updateMessage = builder.ToString();
						}
					}
					else
					{
						if (!string.IsNullOrWhiteSpace(updateBookingResponse.ErrorMessage?.Trim()))
							updateMessage = updateBookingResponse.ErrorMessage.Trim();
					}
				}

				// response.Success is passed even when the response is not an UpdateResponse, with
				// the failure text as the message.
				callbackAction?.Invoke(response.Success, updateMessage, booking);
                if (requestStatus == SplitPaymentRequestStatusType.StatusUpdate)
					onStatusUpdateEventHandler?.Invoke(this, booking);
			}

			var isHomeLocationBooking = IsHomeLocation(booking?.Pickup?.Address?.GEOLocation);
			// The request carries only the token and requestStatus. The booking is used only to
			// choose the host and to receive the returned status.
			var requestData = new UpdateSplitBookingRequestData() { SplitPaymentRequestStatus = requestStatus, Token = token };
			var updateBookingRequest = new UpdateSplitPaymentRequest(isHomeLocationBooking ? RequestType.HostHome : RequestType.HostRoaming, requestData) { Delegate = this };

			// The local function is attached as the success handler. The failure handler below
			// repeats its callback and event order.
			updateBookingRequest.OnSuccess += HandleResponse;

			updateBookingRequest.OnFailed += apiRequest =>
			{
				callbackAction?.Invoke(false, XamarinApp.AppContext.Resources.GetString(Resource.String.booking_update_failed), booking);
				if (requestStatus == SplitPaymentRequestStatusType.StatusUpdate)
					onStatusUpdateEventHandler?.Invoke(this, booking);
			};

			updateBookingRequest.Execute();
		}

        /// <summary>
        /// Registers the app's notification channel. Android lets the same id be registered again,
        /// which updates the channel's name and description, so repeated calls are allowed.
        /// </summary>
        private void CreateNotificationChannel()
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.O)
			{
				// Notification channels are new in API 26 (and not a part of the
				// support library). There is no need to create a notification
				// channel on older versions of Android.
				return;
			}

            var name = XamarinApp.AppContext.Resources.GetString(Resource.String.channel_name);
            var description = XamarinApp.AppContext.GetString(Resource.String.channel_description);
            // The channel_name string is used as both the channel id and its visible name, with
            // default importance.
            var channel = new Android.App.NotificationChannel(name, name, Android.App.NotificationImportance.Default)
            {
                Description = description
            };

            // Get the Notification Manager
            var notificationManager = (Android.App.NotificationManager)XamarinApp.AppContext.GetSystemService(Context.NotificationService);
            // Create the notification channel.
            notificationManager.CreateNotificationChannel(channel);
		}

    }
}
