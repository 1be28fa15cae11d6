/*
 * Sends booking web requests for GlobalBookerModel and applies the replies to the shared booking
 * history and the Realm store. Each method builds its request data and picks a route: LocalDirect,
 * Roaming, HostHome or HostRoaming, chosen from the pickup's location, the booking identifier or a
 * fixed choice. It then sets this model as the request's Delegate, attaches OnSuccess and OnFailed
 * handlers and calls Execute. Results reach callers through callbacks or shared properties.
 * Changes to BookingHistory are made inside _bookingHistoryLock and persisted through
 * _customerRealm. CheckForActiveBookingsUpdate polls the status of active bookings and reposts
 * itself on _bookingStatusUpdateHandler, so once started it keeps running.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.General;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using Realms;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Android.OS;
using Android.Util;
using Android.App;
using GeoTimeZone;
using System.Text;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {
        #region Networking

        /// <summary>
        /// Sends a new booking and reports back through callbackAction with a message, the stored
        /// Booking (null on failure) and a flag. The flag is true only when an accepted reply
        /// carries no identifier and its Result is AccountExternalVerificationFailed. Requests
        /// going through OnFailed always get the generic booking_creation_error text, a null
        /// booking and false.
        /// </summary>
        public void CreateBooking(BookingDetails booking, BookingDateType dateType, Action<string, Booking, bool> callbackAction)
        {
            // A non-empty PreferredDriverNumber is enough to mark the booking as a
            // preferred-driver booking. Callers do not have to set IsPreferredDriver themselves.
            if (!string.IsNullOrEmpty(booking.PreferredDriverNumber))
                booking.IsPreferredDriver = true;
            // A missing destination is replaced with an empty BookingLocation, so the request data
            // always carries a destination object.
            if(booking.Destination == null)
                booking.Destination = new BookingLocation();

            var data = new CreateBookingRequestData()
            {
                Booking = booking,
                RequestedDateType = dateType
            };

            // IsHomeLocation on the pickup's GEOLocation decides the route. A home pickup goes
            // LocalDirect and anything else, including a null pickup chain, goes Roaming.
            var request = new CreateRequest(IsHomeLocation(booking?.Pickup?.Address?.GEOLocation) ? RequestType.LocalDirect : RequestType.Roaming, data)
            {
                Delegate = this,
            };

            // Replies of any type other than CreateResponse are ignored by this handler, so
            // callbackAction is not invoked for them.
            request.OnSuccess += (apiRequest, response) => {
                if(response is CreateResponse castedResponse)
                {
                    if(response.Success)
                    {
                        // The as-cast yields null when the payload is not
                        // CreateBookingResponseData, and then none of the branches below run.
                        var responseData = castedResponse.Response as CreateBookingResponseData;
                        if(responseData != null)
                        {
                            // Tracking contacts held on the model are serialized into the returned
                            // booking before it is stored, so they are saved with it. This happens
                            // only when at least one contact exists.
                            if(TrackLorlaZaContacts?.Contacts?.Count > 0)
                                responseData.Booking.TrackingContactsJson = JsonConvert.SerializeObject(TrackLorlaZaContacts?.Contacts);

                            // Only a reply whose booking has a non-blank identifier is treated as
                            // a created booking. Anything else falls to the error branch.
                            if(!string.IsNullOrWhiteSpace(responseData.Booking?.Identifier?.Identifier))
                            {
                                Booking createdBooking = null;

                                lock (_bookingHistoryLock)
                                {
                                    // AddBooking stores the server's booking through
                                    // _customerRealm, and its return value is what the caller
                                    // receives. The lock keeps other history updates from running
                                    // at the same time.
                                    createdBooking = BookingHistory.AddBooking(responseData.Booking, _customerRealm);
                                }

                                var messages = string.Empty;
                                // Server messages take priority over the payload's single Message
                                // field. Blank entries are skipped. For example, the messages "A",
                                // " " and "B" produce "A\n\rB".
                                if(response.Messages?.Length > 0)
                                {
                                    var sbMessages = new System.Text.StringBuilder();
                                    foreach (var message in response.Messages)
                                    {
                                        if(string.IsNullOrWhiteSpace(message))
                                            continue;

                                        // The separator is prepended only once the builder already
                                        // holds text, so the first kept message has no leading
                                        // separator.
                                        sbMessages.Append(!string.IsNullOrWhiteSpace(sbMessages.ToString()) ? $"\n\r{message}" : message);

                                    }
                                    if(!string.IsNullOrWhiteSpace(sbMessages?.ToString()))
                                        messages = sbMessages.ToString();
                                }
                                else if(!string.IsNullOrWhiteSpace((response.Response as CreateBookingResponseData)?.Message))
                                    messages = ((CreateBookingResponseData)response.Response)?.Message;

                                // On success the flag is false and messages may be an empty string
                                // when the server sent nothing.
                                callbackAction?.Invoke(messages, createdBooking, false);
                            }
                            else
                            {
                                // The localized generic error is the default, and a non-blank
                                // ErrorMessage from the server replaces it.
                                var messages = Application.Context.Resources.GetString(Resource.String.booking_creation_error);
                                if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
                                    messages = response.ErrorMessage;

                                callbackAction?.Invoke(messages, null, response?.Result == WebAPIResultCode.AccountExternalVerificationFailed);
                            }
                        }
                    }
                    else
                    {
                        // An unsuccessful reply gets the same message choice as above but always
                        // passes false as the flag.
                        var messages = Application.Context.Resources.GetString(Resource.String.booking_creation_error);
                        if(!string.IsNullOrWhiteSpace(response.ErrorMessage))
                            messages = response.ErrorMessage;
                        
                        callbackAction?.Invoke(messages, null, false);
                    }
                }
            };

            // A transport-level failure never uses server text; only the localized generic error
            // is passed back.
            request.OnFailed += (apiRequest) => {
                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.booking_creation_error), null, false);
            };

            request.Execute(true);
        }

        /// <summary>
        /// Creates a ride-pay booking from car details, an optional promo code and a card
        /// registration. The result goes to callbackAction as a message and the stored Booking, or
        /// null. This request always uses HostHome, whatever the pickup location.
        /// </summary>
        public void CreateRidePayBooking(string carInfo, string promoCode, CreditCardRegistration card, Action<string, Booking> callbackAction)
        {
            var cardData = card;
            var data = new CreateRidePayBookingRequestData()
            {
                CarInfo = carInfo,
                Card = cardData,
                PromoCode = promoCode
            };

            // The namespace-qualified name selects the request class from Networking.Booking.
            var request = new Networking.Booking.CreateRidePayBookingRequest( RequestType.HostHome, data)
            {
                Delegate = this,
            };

            // As in CreateBooking, replies of any other type do not reach callbackAction.
            request.OnSuccess += (apiRequest, response) => {
                if(response is CreateRidePayBookingResponse castedResponse)
                {
                    if(response.Success)
                    {
                        var responseData = castedResponse.Response as CreateBookingResponseData;
                        if(responseData != null)
                        {
                            // Tracking contacts are copied into the returned booking only when at
                            // least one exists, matching CreateBooking.
                            if(TrackLorlaZaContacts?.Contacts?.Count > 0)
                                responseData.Booking.TrackingContactsJson = JsonConvert.SerializeObject(TrackLorlaZaContacts?.Contacts);

                            // Without an identifier, the text passed back is chosen in order: the
                            // payload's Message, then the response's ErrorMessage, then the
                            // localized generic error. The booking argument is null in each of
                            // these cases.
                            if(!string.IsNullOrWhiteSpace(responseData.Booking?.Identifier?.Identifier))
                            {
                                Booking booking = null;

                                // The new booking is added to the shared history under the same
                                // lock as every other history change in this model.
                                lock (_bookingHistoryLock)
                                {
                                    booking = BookingHistory.AddBooking(responseData.Booking, _customerRealm);
                                }

                                // The server's message, if any, is shown before the booking opens.
                                callbackAction?.Invoke(responseData.Message, booking);
                            }
                            else if(!string.IsNullOrWhiteSpace(responseData.Message))
                                callbackAction?.Invoke(responseData.Message, null);
                            else if(!string.IsNullOrWhiteSpace(response.ErrorMessage))
                                callbackAction?.Invoke(response.ErrorMessage, null);
                            else
                                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.booking_creation_error), null);
                        }
                        else
                            callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.booking_creation_error), null);
                    }
                    else if(!string.IsNullOrWhiteSpace(response.ErrorMessage))
                        callbackAction?.Invoke(response.ErrorMessage, null);
                    else
                        callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.booking_creation_error), null);
                }
            };

            // Transport failures always report the localized generic error with no booking.
            request.OnFailed += (apiRequest) => {
                callbackAction?.Invoke(Application.Context.Resources.GetString(Resource.String.booking_creation_error), null);
            };

            request.Execute(true);
        }

        /// <summary>
        /// Downloads a driver's photo for a booking and calls onAction with true and the image
        /// bytes, or with false and null when the request fails.
        /// </summary>
        public void GetDriverPhoto(BookingIdentifier identifier, Driver driver, Action<bool, byte[]> onAction)
        {
            // The identifier is cloned, so the request data does not share the caller's
            // BookingIdentifier instance. A null driver or identifier yields null fields here.
            var data = new GetBookingDriverPhotoRequestData()
            {
                DriverIdentifier = driver?.DriverIdentifier,
                Identifier = identifier?.Clone() as BookingIdentifier
            };

            // Only an identifier whose IsRoaming is true is sent Roaming. A null identifier or a
            // false IsRoaming goes LocalDirect.
            var request = new GetBookingDriverPhotoRequest((identifier?.IsRoaming == true)
                ? RequestType.Roaming
                : RequestType.LocalDirect, data)
            {
                Delegate = this,
                IsImageResponse = true,
            };

            request.OnSuccess += (apiRequest, response) => {
                if(response is GetBookingDriverPhotoResponse castedResponse)
                {
                    // Success reports true even when the payload is null. A payload that is not a
                    // byte array would make this cast throw.
                    onAction?.Invoke(true, (byte[])castedResponse?.Response);
                }
            };

            request.OnFailed += (apiRequest) => {
                onAction?.Invoke(false, null);
            };

            request.Execute(true);
        }

        /// <summary>
        /// Fetches bookings created since the last retrieval for either the home or the roaming
        /// side and merges them into BookingHistory. Each side keeps its own retrieval time, so the
        /// two are tracked separately.
        /// </summary>
        public void RetrieveBookingHistory(bool isHome)
        {
            DateTime? checkTime;
            lock (_bookingHistoryLock)
            {
                // On the first retrieval, or when BookingHistory is null, checkTime is null and
                // the request carries no lower bound.
                checkTime = isHome ? BookingHistory?.HomeHistoryRetrievalTime : BookingHistory?.RoamingHistoryRetrievalTime;
            }

            var data = new BookingHistoryRequest(){
                FromBookingCreatedDateUTC = checkTime
            };

            // isHome picks both the retrieval time read above and the route, so the request and
            // the later UpdateHistory call refer to the same side.
            var request = new GetBookingHistoryRequest(isHome ? RequestType.LocalDirect : RequestType.Roaming, data)
            {
                Delegate = this,
            };

            // The time is taken before the request runs and handed to UpdateHistory, so the next
            // retrieval starts from when this request was sent, not when its reply arrived.
            var requestTime = DateTime.UtcNow;
            request.OnSuccess += (apiRequest, response) => {
                if(response is GetBookingHistoryResponse castedResponse)
                {
                    if(response.Success)
                    {
                        // Only a List<Booking> payload is merged. Other payload types leave the
                        // history and its retrieval time untouched.
                        if(castedResponse.Response is List<Booking> newBookings)
                        {
                            lock (_bookingHistoryLock)
                            {
                                BookingHistory.UpdateHistory(newBookings, _customerRealm, isHome, requestTime);
                            }
                        }
                    }
                }
            };

            // A failed request changes nothing, so the next call asks again from the same
            // checkTime.
            request.OnFailed += (apiRequest) => {
                
            };

            request.Execute(true);
        }

        /// <summary>
        /// Looks up a place by its identifier and passes that place's data fields to
        /// callbackAction. Null is passed when the identifier is not an integer, the reply is
        /// unsuccessful or the payload has the wrong type.
        /// </summary>
        public void GetDataFieldsForPlaceID(string placeIdentifier, Action<IList<DataField>> callbackAction)
        {
            // A non-numeric identifier such as "abc" returns at once with a null result, without
            // sending any request.
            if(!int.TryParse(placeIdentifier, out int placeID)) {
                callbackAction?.Invoke(null);
                return;
            }

            var data = new GetPlaceByIDRequestData() {PlaceID = placeID};

            // No route is given here, unlike the other requests in this file, so
            // GetPlaceByIDRequest chooses its own.
            var request = new GetPlaceByIDRequest(data)
            {
                Delegate = this,
            };

            request.OnSuccess += (apiRequest, response) => {
                if(response is GetPlaceByIDResponse castedResponse)
                {
                    if(castedResponse.Success)
                    {
                        if(castedResponse.Response is GetPlaceByIDResponseData responseData)
                        {
                            // The DataFields list is passed on as received and may itself be null
                            // or empty.
                            callbackAction?.Invoke(responseData.DataFields);
                        }
                        else
                            callbackAction?.Invoke(null);
                    }
                    else
                        callbackAction?.Invoke(null);
                }
                else
                    callbackAction?.Invoke(null);
            };

            // A failed request does not invoke callbackAction.
            request.OnFailed += (apiRequest) => {
                
            };

            request.Execute(true);
        }

        /// <summary>
        /// Requests a price or service estimate for the booking being prepared. It returns the
        /// request object, and the same object is passed to callbackAction, so a caller with
        /// several estimates in flight can match each reply to its request.
        /// </summary>
        public GetServiceEstimateRequest RetrieveServiceEstimate(BookingDetails bookingDetails, Action<ServiceEstimateResponseData, GetServiceEstimateRequest> callbackAction)
        {
            var pickupIsHomeLocation = IsHomeLocation(bookingDetails?.Pickup?.Address?.GEOLocation);
            // Only a BookingSummary built from the details is sent, not the full BookingDetails.
            var bookingSummary = new BookingSummary(bookingDetails);
            var data = new ServiceEstimateRequestData(){
                RequestedDateType = bookingDetails.RequestedDateType,
                Booking = bookingSummary
            };

            // The variable is declared before the handlers are attached, so the lambdas below
            // capture it and can hand the request back in callbackAction.
            GetServiceEstimateRequest request;
            request = new GetServiceEstimateRequest(pickupIsHomeLocation ? RequestType.LocalDirect : RequestType.Roaming, data)
            {
                Delegate = this,
            };

            request.OnSuccess += (apiRequest, response) => {
                if(response is GetServiceEstimateResponse castedResponse)
                {
                    // Unsuccessful replies and payloads of the wrong type both give a null
                    // estimate.
                    if(castedResponse.Success)
                    {
                        if(castedResponse.Response is ServiceEstimateResponseData responseData)
                        {
                            callbackAction?.Invoke(responseData, request);
                        }
                        else
                            callbackAction?.Invoke(null, request);
                    }
                    else
                        callbackAction?.Invoke(null, request);
                }
            };

            // Transport failures also give a null estimate, so callers only need to handle null.
            request.OnFailed += (apiRequest) => {
                callbackAction?.Invoke(null, request);
            };

            request.Execute(true);

            return request;
        }

        /// <summary>
        /// Holds a split-payment token whose details could not be obtained, so another part of the
        /// model can retry it later. RetrieveSplitPaymentBooking sets it when the reply is
        /// unsuccessful or carries no SplitPaymentBookingDetailsResponseData.
        /// </summary>
        public string DelayedSplitPaymentToken{get;set;}
        /// <summary>
        /// Asks HostHome for the booking linked to a split-payment token. The method has no
        /// callback; its only visible effect is setting DelayedSplitPaymentToken.
        /// </summary>
        public void RetrieveSplitPaymentBooking(string splitPaymentToken, bool isLogon = false)
        {
            var data = new SplitPaymentBookingRequestData() {
                Token = splitPaymentToken
            };

            var request = new GetSplitPaymentBookingDetailsRequest(RequestType.HostHome, data)
            {
                Delegate = this,
            };

            request.OnSuccess += (apiRequest, response) => {
                if(response is GetSplitPaymentBookingDetailsResponse castedResponse)
                {
                    if(response.Success)
                    {
                        // A reply with valid details leaves DelayedSplitPaymentToken as it was.
                        if(castedResponse.Response is SplitPaymentBookingDetailsResponseData responseData)
                        {
                            
                        }
                        else
                            DelayedSplitPaymentToken = splitPaymentToken;
                    }
                    else
                        DelayedSplitPaymentToken = splitPaymentToken;
                }
            };

            // A failed request does not set DelayedSplitPaymentToken, so only a reply the server
            // actually sent can store the token.
            request.OnFailed += (apiRequest) => {
                
            };

            request.Execute(true);
        }

        /// <summary>
        /// Polls the status of every active booking and merges the replies into memory and Realm.
        /// Home bookings go to HostHome and roaming bookings go to HostRoaming. The method then
        /// reposts _bookingStatusUpdateHandler's runnable, which keeps polling going.
        /// </summary>
        private void CheckForActiveBookingsUpdate()
        {
            // Logged-out users send no requests, and the next check is simply scheduled 15000 ms
            // later.
            if(LoginState == LoginState.LoggedIn)
            {
                List<BookingIdentifier> homeBookingIdentifiers;
                List<BookingIdentifier> roamingBookingIdentifiers = null;

                lock (_bookingHistoryLock)
                {
                    // The identifiers are copied into lists while the lock is held, so the
                    // requests below work on a snapshot and can be built outside the lock.
                    var homeBookings = BookingHistory.ActiveBookings.Where(booking => booking.IsHomeBooking).Select(booking => booking.Identifier);
                    homeBookingIdentifiers = homeBookings?.ToList();
                    // Roaming identifiers are gathered only when AppConfiguration enables roaming.
                    // Otherwise the list stays null and no roaming request is sent.
                    if (AppConfiguration?.RoamingEnabled == true)
                    {
                        var roamingBookings = BookingHistory.ActiveBookings.Where(booking => !booking.IsHomeBooking).Select(booking => booking.Identifier);
                        roamingBookingIdentifiers = roamingBookings?.ToList();
                    }
                }

                // Null or empty lists skip the request for that side.
                if(homeBookingIdentifiers?.Count() > 0)
                {
                    var data = homeBookingIdentifiers.ToList();

                    // The latest home request is kept in a field so that its handler can tell
                    // whether a reply belongs to an older request.
                    _homeStatusUpdateForBookingsRequest = new GetStatusUpdateForBookingsRequest(RequestType.HostHome, data)
                    {
                        Delegate = this,
                    };

                    _homeStatusUpdateForBookingsRequest.OnSuccess += (apiRequest, response) => {
                        // A reply from a request other than the latest one is discarded when its
                        // ExecutionTime is earlier than the latest's. This keeps an old status
                        // from overwriting a newer one. A reply from an earlier request with an
                        // equal or later ExecutionTime is still applied.
                        if(apiRequest != _homeStatusUpdateForBookingsRequest)
                        {
                            if(apiRequest.ExecutionTime < _homeStatusUpdateForBookingsRequest.ExecutionTime)
                            {
                                LogMessage($"Discarding Old GetStatusUpdateForBookingsResponse", LogType.Warning);
                                return;
                            }

                        }

                        if(response is GetStatusUpdateForBookingsResponse castedResponse)
                        {
                            if(response.Success)
                            {
                                // This flag records whether any returned status differs from the
                                // in-memory one, so HistoryUpdated fires at most once per reply
                                // rather than once per booking.
                                bool hasNoticeDifferenceInBookings = false;
                                if(castedResponse.Response is List<BookingStatus> updatedBookings)
                                {
                                    lock (_bookingHistoryLock)
                                    {
                                        // Each status is looked up twice: in Realm by BkIdentifier
                                        // string, to persist it, and in BookingHistory.Bookings by
                                        // identifier equality, to update the object in memory.
                                        var queryableBookings = _customerRealm.All<Booking>();
                                        var localActiveBookings = BookingHistory?.Bookings;
                                        foreach (var bookingStatus in updatedBookings)
                                        {
                                            try
                                            {
                                                // A clone of the identifier is used for matching. A
                                                // null Identifier in a status makes the Realm lookup
                                                // below throw, and the catch then skips that status.
                                                var bookingIdentifier = bookingStatus?.Identifier?.Clone() as BookingIdentifier;
                                                var dispatchStatus = bookingStatus.Status;
                                                
                                                var bookingFromRealm = queryableBookings.FirstOrDefault(b => b.BkIdentifier == bookingIdentifier.Identifier);
                                                var activeBookingInMemory = localActiveBookings?.FirstOrDefault(b => b.Identifier.Equals(bookingIdentifier));
                                                if(!hasNoticeDifferenceInBookings)
                                                {
                                                    if(dispatchStatus != activeBookingInMemory?.Status)
                                                    {
                                                        hasNoticeDifferenceInBookings = true;
                                                    }
                                                }

                                                // Merge rules for a matched booking. BookingStatus
                                                // and Driver are cloned on first arrival and updated
                                                // in place afterwards. Vehicle description and
                                                // registration are filled only while they are blank,
                                                // and the ETA is overwritten every time.
                                                if (activeBookingInMemory != null && bookingStatus != null)
                                                {
                                                    if(activeBookingInMemory.BookingStatus == null)
                                                        activeBookingInMemory.BookingStatus = bookingStatus?.Clone() as BookingStatus;
                                                    else
                                                        activeBookingInMemory.BookingStatus.Update(bookingStatus);
                                                    // Status is set before StatusUpdated runs, so
                                                    // anything reacting to that call sees the new
                                                    // status.
                                                    activeBookingInMemory.Status = bookingStatus.Status;
                                                    activeBookingInMemory.StatusUpdated();
                                                    if(bookingStatus.Driver != null)
                                                    {
                                                        if(activeBookingInMemory.Driver == null)
                                                            activeBookingInMemory.Driver = (bookingStatus.Driver.Clone() as Driver);
                                                        else
                                                            activeBookingInMemory.Driver.Update(bookingStatus.Driver);
                                                    }

                                                    if(bookingStatus.Vehicle != null)
                                                    {
                                                        if(string.IsNullOrWhiteSpace(activeBookingInMemory.VehicleDescription))
                                                            activeBookingInMemory.VehicleDescription = bookingStatus.Vehicle.Description;
                                                        if(string.IsNullOrWhiteSpace(activeBookingInMemory.VehicleRegistration))
                                                            activeBookingInMemory.VehicleRegistration = bookingStatus.Vehicle.Registration;
                                                        activeBookingInMemory.VehicleETAInMinutes = bookingStatus.Vehicle.VehicleETAInMinutes;
                                                    }

                                                    // StatusText is overwritten even when the server
                                                    // sends null, which clears any earlier text.
                                                    activeBookingInMemory.StatusText = bookingStatus.StatusText?.Clone() as string;
                                                }

                                                // A FrozenBooking snapshot is taken after the merge.
                                                // It is serialized as JSON into the Realm row
                                                // together with the status, so the stored copy
                                                // matches memory.
                                                var frozenBooking = new FrozenBooking(activeBookingInMemory);

                                                if (bookingFromRealm != null)
                                                {
                                                    using (Transaction writeTransaction = _customerRealm.BeginWrite())
                                                    {
                                                        bookingFromRealm.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
                                                        // When the returned status is null, the stored
                                                        // status is kept unchanged.
                                                        bookingFromRealm.Status = bookingStatus?.Status ?? bookingFromRealm.Status;
                                                        writeTransaction.Commit();
                                                    }
                                                }
                                                
                                                // A booking that is no longer active leaves
                                                // ActiveBookings, and listeners are told. An
                                                // unmatched (null) booking never passes this check.
                                                if(activeBookingInMemory?.IsActive == false)
                                                {
                                                    BookingHistory.ActiveBookings.Remove(activeBookingInMemory);
                                                    BookingHistory.ActiveBookingsUpdated();
                                                }
                                                // Receives the matched in-memory booking, which is
                                                // null when no booking in memory matched the status.
                                                // The roaming handler has no equivalent call.
                                                CheckPaymentStatusForBooking(activeBookingInMemory);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                                // The notification is raised after the lock is released, once per
                                // reply, and only if some status changed.
                                if(hasNoticeDifferenceInBookings)
                                    BookingHistory?.HistoryUpdated();
                            }
                        }
                    };

                    _homeStatusUpdateForBookingsRequest.OnFailed += (apiRequest) => {
                        
                    };

                    _homeStatusUpdateForBookingsRequest.Execute(true);
                }

                // The roaming side repeats the home flow against HostRoaming. Its state is
                // separate in _roamingStatusUpdateForBookingsRequest, so stale-reply checks on one
                // side never affect the other.
                if(roamingBookingIdentifiers?.Count() > 0)
                {
                    var data = roamingBookingIdentifiers.ToList();

                    _roamingStatusUpdateForBookingsRequest = new GetStatusUpdateForBookingsRequest(RequestType.HostRoaming, data)
                    {
                        Delegate = this,
                    };

                    // The same staleness rule as the home handler applies, compared against the
                    // latest roaming request.
                    _roamingStatusUpdateForBookingsRequest.OnSuccess += (apiRequest, response) => {
                        if(apiRequest != _roamingStatusUpdateForBookingsRequest)
                        {
                            if(apiRequest.ExecutionTime < _roamingStatusUpdateForBookingsRequest.ExecutionTime)
                            {
                                LogMessage($"Discarding Old GetStatusUpdateForBookingsResponse", LogType.Warning);
                                return;
                            }

                        }

                        if(response is GetStatusUpdateForBookingsResponse castedResponse)
                        {
                            if(response.Success)
                            {
                                // Roaming replies raise their own HistoryUpdated, independently of
                                // the home reply.
                                bool hasNoticeDifferenceInBookings = false;
                                if(castedResponse.Response is List<BookingStatus> updatedBookings)
                                {
                                    lock (_bookingHistoryLock)
                                    {
                                        var queryableBookings = _customerRealm.All<Booking>();
                                        var localActiveBookings = BookingHistory?.Bookings;
                                        foreach (var bookingStatus in updatedBookings)
                                        {
                                            try
                                            {
                                                // A status without an identifier makes the Realm
                                                // lookup throw, and the catch skips it.
                                                var bookingIdentifier = bookingStatus?.Identifier?.Clone() as BookingIdentifier;
                                                var dispatchStatus = bookingStatus.Status;
                                                
                                                var bookingFromRealm = queryableBookings.FirstOrDefault(b => b.BkIdentifier == bookingIdentifier.Identifier);
                                                var activeBookingInMemory = localActiveBookings?.FirstOrDefault(b => b.Identifier.Equals(bookingIdentifier));
                                                if(!hasNoticeDifferenceInBookings)
                                                {
                                                    if(dispatchStatus != activeBookingInMemory?.Status)
                                                    {
                                                        hasNoticeDifferenceInBookings = true;
                                                    }
                                                }

                                                // The merge rules are the same as on the home side:
                                                // clone on first arrival, update in place later,
                                                // vehicle text only while blank, and the ETA always
                                                // refreshed.
                                                if (activeBookingInMemory != null && bookingStatus != null)
                                                {
                                                    if(activeBookingInMemory.BookingStatus == null)
                                                        activeBookingInMemory.BookingStatus = bookingStatus?.Clone() as BookingStatus;
                                                    else
                                                        activeBookingInMemory.BookingStatus.Update(bookingStatus);
                                                    activeBookingInMemory.Status = bookingStatus.Status;
                                                    activeBookingInMemory.StatusUpdated();
                                                    if(bookingStatus.Driver != null)
                                                    {
                                                        if(activeBookingInMemory.Driver == null)
                                                            activeBookingInMemory.Driver = (bookingStatus.Driver.Clone() as Driver);
                                                        else
                                                            activeBookingInMemory.Driver.Update(bookingStatus.Driver);
                                                    }

                                                    if(bookingStatus.Vehicle != null)
                                                    {
                                                        if(string.IsNullOrWhiteSpace(activeBookingInMemory.VehicleDescription))
                                                            activeBookingInMemory.VehicleDescription = bookingStatus.Vehicle.Description;
                                                        if(string.IsNullOrWhiteSpace(activeBookingInMemory.VehicleRegistration))
                                                            activeBookingInMemory.VehicleRegistration = bookingStatus.Vehicle.Registration;
                                                        activeBookingInMemory.VehicleETAInMinutes = bookingStatus.Vehicle.VehicleETAInMinutes;
                                                    }

                                                    activeBookingInMemory.StatusText = bookingStatus.StatusText?.Clone() as string;
                                                }

                                                // The snapshot is persisted to the matching Realm
                                                // row inside one write transaction, with the status
                                                // falling back to the stored value when null.
                                                var frozenBooking = new FrozenBooking(activeBookingInMemory);

                                                if (bookingFromRealm != null)
                                                {
                                                    using (Transaction writeTransaction = _customerRealm.BeginWrite())
                                                    {
                                                        bookingFromRealm.FrozenBooking = JsonConvert.SerializeObject(frozenBooking);
                                                        bookingFromRealm.Status = bookingStatus?.Status ?? bookingFromRealm.Status;
                                                        writeTransaction.Commit();
                                                    }
                                                }
                                                
                                                // Finished roaming bookings leave ActiveBookings in
                                                // the same way as home bookings.
                                                if(activeBookingInMemory?.IsActive == false)
                                                {
                                                    BookingHistory.ActiveBookings.Remove(activeBookingInMemory);
                                                    BookingHistory.ActiveBookingsUpdated();
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                                if(hasNoticeDifferenceInBookings)
                                    BookingHistory?.HistoryUpdated();
                            }
                        }
                    };

                    _roamingStatusUpdateForBookingsRequest.OnFailed += (apiRequest) => {
                        
                    };

                    _roamingStatusUpdateForBookingsRequest.Execute(true);
                }

                // The interval comes from RemoteSettings in seconds, and zero falls back to 15000
                // ms. For example, a setting of 10 gives 10000 ms. The next run is scheduled
                // without waiting for either reply, so polls can overlap, and the stale-reply
                // checks above cover that case.
                int polltime = RemoteSettings.ForegroundStatusUpdateIntervalSeconds * 1000;
                if(polltime == 0)
                    polltime = 15000;
                _bookingStatusUpdateHandler.PostDelayed(_bookingStatusUpdateRunnable, polltime);

            }
            else
                _bookingStatusUpdateHandler.PostDelayed(_bookingStatusUpdateRunnable, 15000);
        }
        #endregion
    }
}
