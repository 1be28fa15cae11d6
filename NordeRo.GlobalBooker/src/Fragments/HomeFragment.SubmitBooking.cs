/*
 * Turns the home screen's draft booking into a submitted one. ValidateCard picks or obtains a
 * payment card, and AddCard falls back to a new card or to cash. Both then lead to
 * CreateCurrentBooking or CreateFutureBooking, and ContinueBookingCreate sends the booking and
 * handles the result. Shared fields carry state across these asynchronous steps: CurBooking holds
 * the draft, _submittingBooking under _bookingLock blocks a second immediate submission while one
 * is pending, and _bookingDetailsFragment under _bookingDetailsLock prevents opening a details
 * screen while one is held. Before sending, a parent tracker privacy prompt may appear, which may
 * first request the contacts permission and resume through OnRequestPermissionsResult. The same
 * code also keeps the nearby vehicle markers in _vehicleMarkers in step with the map and answers
 * the back button with a logout prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics.Drawables.Shapes;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.Accessibility;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Utils;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NavigationView = Google.Android.Material.Navigation.NavigationView;
using Color = Android.Graphics.Color;
using Location = Android.Locations.Location;
using AView = Android.Views.View;
using Object = Java.Lang.Object;

namespace NordeRo.GlobalBooker.Fragments
{
    public partial class HomeFragment : AndroidX.Fragment.App.Fragment, IOnMapReadyCallback, GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener, IBackButton
    {
        /// <summary>
        /// Chooses the card for the booking, then goes on to immediate or scheduled creation
        /// depending on bookLaterPressed. Every path ends in CreateFutureBooking,
        /// CreateCurrentBooking, AddCard, or a card picker whose choice does the same.
        /// </summary>
        private void ValidateCard(bool bookLaterPressed)
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            // Roaming cards are used when the booking is not a home booking, and home cards
            // otherwise. A null card set leaves registeredCards null, which the count check below
            // treats as no cards.
            IList<CreditCardRegistration> registeredCards = !IsHomeBooking() ? model.RegisteredCards?.RoamingCards : model.RegisteredCards?.HomeCards;

            if (registeredCards?.Count > 0)
            {
                // The booking's current card is kept if its ProviderIdentifier equals, ordinally,
                // the Identifier of an active gateway of the service. With no service details this
                // is false and a card is chosen afresh.
                bool isCardStillActive = _serviceDetails != null && _serviceDetails?.PaymentGateways?.Any(
                    paymentGateway => paymentGateway.IsActive
                                      && string.CompareOrdinal(CurBooking?.Card?.ProviderIdentifier, paymentGateway.Identifier) == 0) == true;

                if (isCardStillActive)
                {
                    if (bookLaterPressed) CreateFutureBooking();
                    else CreateCurrentBooking();
                }
                else
                {
                    // Otherwise valid cards are collected for each active gateway. First come
                    // cards whose ProviderIdentifier matches the gateway Identifier, then cards
                    // whose ProviderGlobalIdentifier matches its GlobalIdentifier.
                    IEnumerable<PaymentGatewaySettings> activePaymentGateways = _serviceDetails?.PaymentGateways?.Where(pg => pg.IsActive);
                    List<CreditCardRegistration> validCards = new List<CreditCardRegistration>();

                    if (activePaymentGateways != null)
                    {
                        foreach (PaymentGatewaySettings paymentGateway in activePaymentGateways)
                        {
                            IEnumerable<CreditCardRegistration> cardList = registeredCards.Where(card => string.CompareOrdinal(card.ProviderIdentifier, paymentGateway.Identifier) == 0);
                            List<CreditCardRegistration> localCards = cardList.ToList();
                            if (localCards.Any()) validCards.AddRange(localCards);

                            IEnumerable<CreditCardRegistration> globalCardList = registeredCards.Where(card => string.CompareOrdinal(card.ProviderGlobalIdentifier, paymentGateway.GlobalIdentifier) == 0);
                            List<CreditCardRegistration> globalCards = globalCardList.ToList();

                            if (globalCards.Any())
                            {
                                // Global matches are added only when no collected card has the
                                // same Identifier. Example: a gateway with Identifier a and
                                // GlobalIdentifier g, card 1 with provider a and global g, and
                                // card 2 with provider b and global g. Card 1 is added by the
                                // first pass and skipped here, and card 2 is added here. That
                                // gives two cards, and so the picker.
                                var possibleCardList = globalCards?.Where(card => validCards.All(validCard => string.CompareOrdinal(card.Identifier, validCard.Identifier) != 0));
                                validCards.AddRange(possibleCardList);
                            }
                        }
                    }

                    // A single candidate is used without asking, unless its expiry is flagged
                    // invalid, in which case the user is sent to add a new card.
                    if (validCards.Count == 1)
                    {
                        CreditCardRegistration card = validCards.First();
                        if(card?.IsValidExpiry == false)
                        {
                            CurBooking.Card = null;
                            AddCard(bookLaterPressed);
                        }
                        else
                        {
                            CurBooking.Card = card;

                            if (bookLaterPressed) CreateFutureBooking();
                            else CreateCurrentBooking();

                        }
                    }
                    else if (validCards.Count > 1)
                    {
                        // Several candidates open the registered cards screen. The screen is
                        // removed first, and the booking then receives a clone of the chosen
                        // registration rather than the list object itself.
                        FragmentsManager.Instance.AddFragment(
                            (AppCompatActivity)Activity,
                            Resource.Id.frameContainer,
                            new RegisteredCardsFragment(
                                IsHomeBooking(),
                                null,
                                (registration, fragment) =>
                                {
                                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
                                    CurBooking.Card = registration?.Clone() as CreditCardRegistration;
                                    if (bookLaterPressed)
                                    {
                                        CreateFutureBooking();
                                    }
                                    else
                                    {
                                        CreateCurrentBooking();
                                    }
                                }));
                    }
                    else
                    {
                        // No card fits any active gateway, so the old card is cleared before one
                        // is added.
                        CurBooking.Card = null;
                        AddCard(bookLaterPressed);
                    }
                }
            }
            else
            {
                // There are no registered cards at all for this kind of booking.
                CurBooking.Card = null;
                AddCard(bookLaterPressed);
            }
        }

        /// <summary>
        /// Opens the add card screen with the service's default gateway. Whatever the outcome, the
        /// screen is removed and booking creation continues, with the new card on success or with
        /// cash otherwise.
        /// </summary>
        private void AddCard(bool bookLaterPressed)
        {
            PaymentGatewaySettings paymentGateway = _serviceDetails?.DefaultPaymentGateway;
            FleetServiceSettings service = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, CurBooking.Fleet.Identifier) == 0);
            // Cash counts as available only when the fleet settings matching the booking's fleet
            // list it among their payment methods.
            bool isCashPaymentAvailable = service?.PaymentMethods != null && service.PaymentMethods.Contains(BookingPaymentMethod.Cash);

            GlobalBookerModel model = GlobalBookerModel.Instance;
            // Which defaults apply is decided by whether the pickup point lies in the home area,
            // not by IsHomeBooking, which decides the gateway list and the card screen mode.
            bool isInHomeBoundaries = model.IsHomeLocation(CurBooking.Pickup?.Address?.GEOLocation);
            CustomerBookingDefaults customerDefaults = isInHomeBoundaries ? model.HomeBookingDefaults : model.RoamingBookingDefaults;

            bool isCardPaymentChoosed = customerDefaults.PaymentMethod == BookingPaymentMethod.Card;
            // By C# precedence this is ((no tip or a zero tip, and not a preferred service, and
            // cash available) or _skipPaymentMethodUpdate false) and card is the default method.
            // Example: no tip, not preferred, cash available and a card default gives true
            // whatever _skipPaymentMethodUpdate holds. The same with cash unavailable and
            // _skipPaymentMethodUpdate true gives false. A cash default always gives false.
            bool skipTesting = (((CurBooking.Tip == null || CurBooking.Tip.Amount == 0) &&!CurBooking.IsPreferredService) && isCashPaymentAvailable || !_skipPaymentMethodUpdate) && isCardPaymentChoosed;
            FragmentsManager.Instance.AddFragment(
                (AppCompatActivity)Activity,
                Resource.Id.frameContainer,
                new AddCardFragment(
                    paymentGateway,
                    IsHomeBooking(),
                    false,
                    skipTesting,
                    (isSuccess, registration, addCardFragment) =>
                    {
                        // Only a success that carries a registration sets the card; a failure, or
                        // a success with no registration, falls through to cash.
                        if (isSuccess && registration != null)
                        {
                            CurBooking.Card = registration.Clone() as CreditCardRegistration;
                        }
                        else
                        {
                            // Both the booking and the stored defaults switch to cash, and the
                            // defaults are saved through ChangeDefaults. The progress bar shown
                            // here is hidden in its callback, which also shows any error message
                            // as an alert.
                            SetPaymentMethod(BookingPaymentMethod.Cash);
                            customerDefaults.PaymentMethod = BookingPaymentMethod.Cash;
                            Activity?.RunOnUiThread(() =>
                            {
                                _progressBar.Visibility = ViewStates.Visible;
                            });

                            model.ChangeDefaults(
                                customerDefaults,
                                null,
                                isInHomeBoundaries,
                                errorMessage =>
                                {
                                    Activity?.RunOnUiThread(() =>
                                    {
                                        _progressBar.Visibility = ViewStates.Gone;
                                        if (!string.IsNullOrWhiteSpace(errorMessage))
                                            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.booking_settings), errorMessage, Activity, false);
                                    });
                                });
                        }

                        // Booking continues right away, without waiting for ChangeDefaults to
                        // answer.
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, addCardFragment, true, true);

                        if (bookLaterPressed) CreateFutureBooking();
                        else CreateCurrentBooking();
                    },
                    IsValidProfileName));
        }

        /// <summary>
        /// Profile name check handed to AddCardFragment. It accepts every name, null and empty
        /// included.
        /// </summary>
        public bool IsValidProfileName(string profileName)
        {
            return true;
        }

        private void CreateCurrentBooking()
        {
            // There is nothing to submit without a draft booking.
            if (CurBooking == null) return;

            bool showConfirmationMessage = GlobalBookerModel.Instance.AppConfiguration.ShowConfirmBookingMessage;

            // When the app configuration asks for a confirmation message, the flow goes to
            // ConfirmBooking instead of sending from here.
            if (showConfirmationMessage)
            {
                ConfirmBooking();
            }
            else
            {
                // Only one submission may be pending. A second call returns here while the flag is
                // set. The flag is cleared when the model answers, when the privacy prompt path
                // runs, or when a details screen closes.
                lock (_bookingLock)
                {
                    if (_submittingBooking) return;
                    _submittingBooking = true;
                }

                GlobalBookerModel model = GlobalBookerModel.Instance;
                CustomerSettings customerSettings = model.Customer?.Settings;

                // Booking options are rebuilt from the customer's settings on each submission.
                // With no customer settings, the existing options stay.
                if (customerSettings != null) CurBooking.Options = new BookingOptions(customerSettings);

                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Visible;
                });

                // When the parent tracker privacy policy must be shown, sending waits for the user
                // to accept it. Passing checkPermission true lets the contacts permission be
                // requested first.
                if(model.ShowParentTrackerPrivacyPolicy())
                {
                    ShowParentPrivacyPolicyAndAddContacts(false, true);
                }
                else
                {
                    ContinueBookingCreate();
                }
            }
        }

        /// <summary>
        /// Sends CurBooking with its requested date type. The callback hides the progress bar and
        /// clears the submission flag before looking at the result, so a new attempt is possible
        /// whatever the outcome.
        /// </summary>
        private void ContinueBookingCreate()
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            model.CreateBooking(CurBooking, CurBooking.RequestedDateType, (message, booking, externalVerificationFailed) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                });

                lock (_bookingLock)
                {
                    _submittingBooking = false;
                }

                if (booking != null)
                {
                    // With a message, the success dialog shows it and the form is reset only once
                    // the user closes it. Without a message, the reset happens at once.
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        new LORRIRIAAlertDialogFragment(
                            Resources.GetString(Resource.String.booking_created),
                            message,
                            () =>
                            {
                                // Closing the dialog releases the shake detector, clears the
                                // draft, calls UpdateCurrentLocation on the UI thread, and opens
                                // the booking details.
                                ReleaseShakeDetector();
                                OnClearBooking(null, null);
                                Activity?.RunOnUiThread(() =>
                                {
                                    UpdateCurrentLocation(true);
                                });

                                // Only the check is locked. A held details fragment means a
                                // details screen is already open, so no second one is added.
                                lock (_bookingDetailsLock)
                                {
                                    if (_bookingDetailsFragment != null) return;
                                }

                                // When the details screen closes, the shake detector is started
                                // and the screen removed. The booking is then marked as the active
                                // ride on the UI thread, and the submission flag and the floating
                                // card's click state are reset.
                                _bookingDetailsFragment = new BookingDetailsFragment(booking, false, (fragment, escapePressed) =>
                                {
                                    StartShakeDetector();
                                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
                                    UI(() =>
                                    {
                                        OnActiveRide(_bookingDetailsFragment.Booking.Identifier?.Identifier, true);
                                    });
                                    _bookingDetailsFragment = null;
                                    lock (_bookingLock)
                                    {
                                        _submittingBooking = false;
                                    }

                                    if (FloatingCard != null)
                                        FloatingCard.Clicked = false;
                                });
                                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, _bookingDetailsFragment, true, null);
                            }).Show(ParentFragmentManager, "Create Booking Success Dialog");
                    }
                    else
                    {
                        // Same reset and details screen as in the dialog branch, without the
                        // dialog and without releasing the shake detector first.
                        OnClearBooking(null, null);
                        Activity?.RunOnUiThread(() =>
                        {
                            UpdateCurrentLocation(true);
                        });

                        lock (_bookingDetailsLock)
                        {
                            if (_bookingDetailsFragment != null) return;
                        }

                        _bookingDetailsFragment = new BookingDetailsFragment(booking, false, (fragment, escapePressed) =>
                        {
                            StartShakeDetector();
                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
                            UI(() =>
                            {
                                OnActiveRide(_bookingDetailsFragment.Booking.Identifier?.Identifier, true);
                            });
                            _bookingDetailsFragment = null;
                            lock (_bookingLock)
                            {
                                _submittingBooking = false;
                            }

                            if (FloatingCard != null)
                                FloatingCard.Clicked = false;
                        });
                        FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, _bookingDetailsFragment, true, null);
                    }
                }
                else
                {
                    // The booking failed; the fleet settings are looked up to name a fallback
                    // payment method.
                    FleetDetails bookingFleet = BookingFleet();

                    FleetServiceSettings fleetService = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, bookingFleet?.Identifier) == 0);
                    // A retry is offered only when external verification failed and a co-payment
                    // method is set. Every other failure shows the message in a single-button
                    // dialog.
                    if (externalVerificationFailed)
                    {
                        if ((CurBooking?.CoPaymentMethod ?? BookingPaymentMethod.None) != BookingPaymentMethod.None)
                        {
                            // The fleet's own description of the co-payment method is preferred.
                            // When it is blank, Cash, Card and Other fall back to a generic
                            // resource string. Any other method leaves the name blank, and the
                            // single-button dialog is shown.
                            string paymentName = fleetService?.PaymentMethodDescription((BookingPaymentMethod) CurBooking?.CoPaymentMethod);
                            if (string.IsNullOrWhiteSpace(paymentName))
                            {
                                BookingPaymentMethod? paymentMethod = CurBooking?.CoPaymentMethod;
                                switch (paymentMethod)
                                {
                                    case BookingPaymentMethod.Cash:
                                        paymentName = Resources.GetString(Resource.String.cash);
                                        break;
                                    case BookingPaymentMethod.Card:
                                        paymentName = Resources.GetString(Resource.String.card);
                                        break;
                                    case BookingPaymentMethod.Other:
                                        paymentName = Resources.GetString(Resource.String.other);
                                        break;
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(paymentName))
                            {
                                // Accepting retries the booking with the co-payment method
                                // promoted to the main payment method, the co-payment cleared and
                                // the account removed.
                                new LORRIRIAAlertDialogWithTwoButtons(
                                    Resources.GetString(Resource.String.booking_failed),
                                    message,
                                    Resources.GetString(Resource.String.create_booking_using) + " " + paymentName,
                                    Resources.GetString(Resource.String.cancel_booking),
                                    () =>
                                    {
                                        CurBooking.PaymentMethod = CurBooking.CoPaymentMethod.Value;
                                        CurBooking.CoPaymentMethod = BookingPaymentMethod.None;
                                        CurBooking.Account = null;
                                        CreateBooking(true);
                                    },
                                    null).Show(ParentFragmentManager, "Create Booking Failed Dialog");
                            }
                            else
                            {
                                new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.booking_failed), message, null).Show(ParentFragmentManager, "Create Booking Failed Dialog");
                            }
                        }
                        else
                        {
                            new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.booking_failed), message, null).Show(ParentFragmentManager, "Create Booking Failed Dialog");
                        }
                    }
                    else
                    {
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.booking_failed), message, null).Show(ParentFragmentManager, "Create Booking Failed Dialog");
                    }
                }
            });
        }

        /// <summary>
        /// Asks for the pickup time in the pickup location's time zone, starting from the booking's
        /// current requested date and type. The choice is stored on the booking before
        /// ConfirmBooking runs.
        /// </summary>
        private void CreateFutureBooking()
        {
            TimeZoneInfo pickupTimeZone = Utils.Utils.Instance.GetTimeZone(CurBooking.Pickup?.Address?.GEOLocation);
            new ScheduledTimePickupBottomSheetDialogFragment(pickupTimeZone, CurBooking.RequestedDateUTC, CurBooking.RequestedDateType, (time, type) =>
            {
                CurBooking.RequestedDateUTC = time;
                CurBooking.RequestedDateType = type;

                ConfirmBooking();
            }).Show(ParentFragmentManager, "Time Selection Dialog");
        }

        /// <summary>
        /// Drops markers for vehicles missing from vehiclesList. It only removes markers; it
        /// neither adds nor moves any.
        /// </summary>
        private void UpdateNearByVehicles(List<VehicleDetails> vehiclesList)
        {
            // The loop runs over a copy of the dictionary, so entries can be removed from
            // _vehicleMarkers inside it without breaking the enumeration. A marker is kept when
            // some vehicle's Identifier equals its key.
            foreach (var marker in _vehicleMarkers.ToDictionary(entry => entry.Key, entry => entry.Value))
            {
                var vehicleDetails = vehiclesList.Find(vehicle => vehicle.Identifier == marker.Key);
                if (vehicleDetails == null)
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        // The map marker is removed on the UI thread, while the dictionary entry
                        // is removed at once. A null marker, stored when the map was not ready, is
                        // passed over by the null check.
                        marker.Value?.Remove();
                    });
                    _vehicleMarkers.Remove(marker.Key);

                }
            }
        }

        private void UpdateVehicleOnMap(double latitude, double longitude, Marker vehicleMarker)
        {
                // Google Maps markers may only be changed on the main thread, so callers must
                // already be on the UI thread.
                vehicleMarker.Position = new LatLng(latitude, longitude);
        }

        private void AddVehicleMarkerToMap(double latitude, double longitude, string vehicleId)
        {

            // Blank ids are skipped because the id becomes the dictionary key that
            // UpdateNearByVehicles matches against vehicle identifiers.
            if (string.IsNullOrWhiteSpace(vehicleId)) return;
            try
            {


                MarkerOptions markerOption = new MarkerOptions();
                markerOption.SetPosition(new LatLng(latitude, longitude));
                // Anchoring at the icon's centre puts the vehicle's coordinates in the middle of
                // the drawn marker.
                markerOption.Anchor(0.5f, 0.5f);

                // The icon is drawn in an 80 by 80 rectangle with fill colours parsed from string
                // resources. If building the icon or options throws, the catch below swallows the
                // exception and no marker is added.
                var xmarker = AppStyle.ImageOfVehicleMarker(new RectF(0, 0, 80, 80),
                      (int)Color.ParseColor(Resources.GetString(Resource.String.nearbyVehicleFillColor)),
                      (int)Color.ParseColor(Resources.GetString(Resource.String.nearbyVehicleInnerFillColor)));

                markerOption.SetIcon(BitmapDescriptorFactory.FromBitmap(xmarker));


                Activity?.RunOnUiThread(() =>
                {
                    // The entry is added on the UI thread, and with no map the stored value is
                    // null. Callers must not pass an id already in _vehicleMarkers, since
                    // Dictionary.Add throws on a duplicate key and this runs outside the try.
                    _vehicleMarkers.Add(vehicleId, _map?.AddMarker(markerOption));
                });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The back button on this screen never navigates back. It offers to log out and, once the
        /// model has logged out, calls _onLogout if one is set.
        /// </summary>
        public void OnBackButtonClick()
        {
            new LogoutConfirmationBottomSheetFragment(() =>
            {
                GlobalBookerModel.Instance.Logout(() =>
                {
                    _onLogout?.Invoke();
                });
            }).Show(ParentFragmentManager, "Logout prompt dialog");
        }

        /// <summary>
        /// Clearing the flag here lets the user submit again if the prompt is declined or the
        /// permission request never leads to sending.
        /// </summary>
        private void ShowParentPrivacyPolicyAndAddContacts(bool permissionGranted = false, bool checkPermission = true)
        {
            // A grant passed in is taken as is. Otherwise the current contacts permission is read,
            // and a detached fragment counts as not granted.
            if (!permissionGranted)
                permissionGranted = Activity?.CheckSelfPermission(Manifest.Permission.ReadContacts) == Permission.Granted;

            lock(_bookingLock)
            {
                _submittingBooking = false;
            }

            // The prompt is shown when contacts can be read, or when checkPermission is false. The
            // call from OnRequestPermissionsResult uses false so that a refusal does not lead to
            // asking again.
            if (permissionGranted || !checkPermission)
            {
                var contactList = new List<TrackLorlaZaData>();
                var localContacts = new List<Contact>();
                string nameList = string.Empty;


                if (permissionGranted)
                {
                    // The shared ContactsManager list is used when already loaded. When it is
                    // empty, a new ContactsManager is made and its list is read instead.
                    if (ContactsManager.Instance.ContactsList.Count == 0)
                    {

                        ContactsManager cm = new ContactsManager();
                        foreach (var contact in cm.ContactsList)
                            localContacts.Add(contact?.Clone() as Contact);
                    }
                    else
                    {
                        foreach (var contact in ContactsManager.Instance.ContactsList)
                            localContacts.Add(contact?.Clone() as Contact);
                    }
                }


                foreach (var contact in GlobalBookerModel.Instance.TrackLorlaZaContacts?.Contacts)
                    contactList.Add(contact?.Clone() as TrackLorlaZaData);


                // Each tracker contact with a mobile number adds one line. The line holds the
                // device contact's name and the number when the numbers match by
                // MatchingPhoneNumberEx, and only the number otherwise. Example: a mobile of 07 12
                // is matched as 0712. Without the permission, localContacts is empty, so only
                // numbers are listed.
                foreach (var contact in contactList)
                {
                    if(string.IsNullOrWhiteSpace(contact?.Mobile))
                    {
                        continue;
                    }

                    string num = contact?.Mobile?.Replace(" ", "");

                    var matchingContactNumber = new Contact { PhoneNumber = num };

                    var matchingContact = localContacts?.FirstOrDefault(
                    localContact => string.CompareOrdinal(localContact?.MatchingPhoneNumberEx,
                        matchingContactNumber?.MatchingPhoneNumberEx) == 0);

                    if (matchingContact != null)
                    {
                        // The matched name is written into the cloned tracker entry, not into the
                        // model's tracker list.
                        contact.UserName = matchingContact.Name?.Clone() as string;
                        nameList += "\n" + contact.UserName + " (" + contact.MatchingPhoneNumber + ")";
                    }
                    else
                    {
                        nameList += "\n" + contact.MatchingPhoneNumber;
                    }
                }

                string priPolMessage = Resources.GetString(Resource.String.parentTrackerPrivacyPolicyCreateBookingMessage);
                // The list is placed into the resource message's format item. Each entry starts
                // with a newline, so each sits on its own line.
                priPolMessage = string.Format(priPolMessage, nameList);

                // Yes sends the booking. No only hides the progress bar and leaves the draft as it
                // was.
                new LORRIRIAAlertDialogWithTwoButtons(
                    Resources.GetString(Resource.String.parent_tracker_privacy), priPolMessage,
                    Resources.GetString(Resource.String.yes), Resources.GetString(Resource.String.no),
                    () => {ContinueBookingCreate();},
                    () =>
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            _progressBar.Visibility = ViewStates.Gone;
                        });
                    }
                    ).Show(ParentFragmentManager, "ParentPolicyMessage");
            }
            else
            {
                // The permission request is started from a task. Its answer arrives in
                // OnRequestPermissionsResult, which calls back into this method.
                Task.Factory.StartNew(RequestContactsPermission);
            }
        }

        private void RequestContactsPermission()
        {
                // RcLastContactPermissionCheck is the request code that OnRequestPermissionsResult
                // looks for.
                RequestPermissions(new[] { Manifest.Permission.ReadContacts }, RcLastContactPermissionCheck);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // GoingToSleepMode is set on every permission result, before the request code is
            // checked.
            GlobalBookerModel.Instance.GoingToSleepMode = true;
            if (requestCode == RcLastContactPermissionCheck)
            {
                bool contactsGranted = false;
                // Contacts count as granted only when exactly one result came back and it is
                // Granted. A cancelled request, which gives empty arrays, counts as denied.
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    if (requestCode == RcLastContactPermissionCheck) contactsGranted = true;
                }

                // Passing false for checkPermission shows the prompt even after a refusal, listing
                // numbers without names.
                ShowParentPrivacyPolicyAndAddContacts(contactsGranted, false);
            }

            // The base handler runs for every request code, this one included.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private static int REASON_GESTURE = 1;

        // This home screen has no shake detector and no floating ride card: the detector is only
        // marked on or off, the card stays null and the active ride is only remembered.
        bool _shakeDetectorStarted;
        string _activeRideBookingId;

        private void StartShakeDetector() => _shakeDetectorStarted = true;

        private void ReleaseShakeDetector() => _shakeDetectorStarted = false;

        /// <summary>
        /// Runs an action on the UI thread. When the fragment has no activity, the action is
        /// dropped.
        /// </summary>
        private void UI(Action action) => Activity?.RunOnUiThread(action);

        /// <summary>
        /// Marking a ride inactive forgets the stored booking id.
        /// </summary>
        private void OnActiveRide(string bookingId, bool isActive) => _activeRideBookingId = isActive ? bookingId : null;

        private ActiveRideCard FloatingCard { get; set; }

        private class ActiveRideCard
        {
            public bool Clicked { get; set; }
        }
    }
}
