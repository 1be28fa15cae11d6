/*
 * Takes a car number and an optional promo code and creates a ride-pay booking, choosing or adding
 * a payment card on the way. The retrieve button runs a service check at the last known location.
 * If the area is serviced, ValidateCard decides between booking with a card, showing a card picker
 * and opening the add-card screen. Each route ends in RetrieveBooking, which sends the request and
 * opens the booking status screen when a booking comes back. About three seconds after that screen
 * opens, the host activity is closed. Fragments are added to and removed from the host's
 * frameContainer through FragmentsManager.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    public class RidePayFragment : Fragment
    {
        #region Fields

        private RelativeLayout _rootLayout;
        private TextView _lblRidePayHeading;
        private EditText _txtCarNumber;
        private LinearLayout _llPromoCode;
        private EditText _txtPromoCode;
        private Button _btnRetirveMyCode;
        private ProgressBar _progressBar;

        #endregion Fields

        #region Base Method

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.RidePayFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolBar = view.FindViewById<Toolbar>(Resource.Id.toolbar);

            toolBar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SetSupportActionBar(toolBar);

            var actionBar = ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            // Draws the menu icon into a 75 by 75 bitmap using the color string from resources and
            // uses it as the up indicator.
            var icon = CustomControl.AppStyle.ImageOfHomeMenuIcon(new RectF(0, 0, 75, 75), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));

            actionBar.SetHomeAsUpIndicator(new BitmapDrawable(Resources, icon));

            _lblRidePayHeading = view.FindViewById<TextView>(Resource.Id.lblRidePayHeading);

            // The text from app configuration replaces the heading only when it is not blank;
            // otherwise the layout's own text stays.
            if (!string.IsNullOrWhiteSpace(GlobalBookerModel.Instance.AppConfiguration?.RidePayDisplayText))
                _lblRidePayHeading.Text = GlobalBookerModel.Instance.AppConfiguration?.RidePayDisplayText;

            var customTopView = view.FindViewById<TopView>(Resource.Id.customTopView);
            customTopView.UpdateFillColor(ContextCompat.GetColor(Activity, Resource.Color.bottomBackgroundColor));

            _txtCarNumber = view.FindViewById<EditText>(Resource.Id.txtCarNumber);
            _txtCarNumber.Hint = GlobalBookerModel.Instance.AppConfiguration?.CarLabel;

            // Keeps the retrieve button enabled only while the car number has non-whitespace text.
            // For example, "  " disables it and " AB1 " enables it.
            _txtCarNumber.TextChanged += (sender, args) => _btnRetirveMyCode.Enabled =
                !string.IsNullOrWhiteSpace(args.Text.ToString()?.Trim());

            // With the promo row hidden, the keyboard action on the car number submits straight
            // away. Otherwise it moves focus to the promo field.
            _txtCarNumber.EditorAction += (sender, args) =>
            {
                if (_llPromoCode.Visibility == ViewStates.Gone)
                    _btnRetirveMyCode.PerformClick();
                else
                {
                    _txtPromoCode.RequestFocus();
                }
            };

            _llPromoCode = view.FindViewById<LinearLayout>(Resource.Id.llPromoCode);
            // A missing configuration or a null flag counts as false, which hides the promo row.
            _llPromoCode.Visibility = GlobalBookerModel.Instance.AppConfiguration?.RidePayPromocodeEnabled ?? false ? ViewStates.Visible : ViewStates.Gone;

            _txtPromoCode = view.FindViewById<EditText>(Resource.Id.txtPromoCode);
            _btnRetirveMyCode = view.FindViewById<Button>(Resource.Id.btnRetrieveMyCode);
            // Disabled until TextChanged sees a non-blank car number.
            _btnRetirveMyCode.Enabled = false;

            _btnRetirveMyCode.Click += (sender, args) =>
            {
                var inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(_rootLayout.WindowToken, HideSoftInputFlags.None);

                var model = GlobalBookerModel.Instance;
                model.GetServiceDetails(new GEOLocation()
                {
                    Latitude = model.LastLocation.Latitude,
                    Longitude = model.LastLocation.Longitude
                }, true, delegate (ServiceDetails details)
                {
                    // A null or unserviced result ends the flow with no message.
                    if (details?.IsServiced ?? false)
                    {
                        // Only when exactly one home card is registered is that card offered as
                        // the preferred card. With zero or several cards, ValidateCard gets null
                        // and works from the full list.
                        if (model.RegisteredCards?.HomeCards?.Count == 1)
                        {
                            var card = model.RegisteredCards?.HomeCards?.FirstOrDefault();
                            ValidateCard(card);
                        }
                        else
                            ValidateCard(null);
                    }
                });
            };

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            return view;
        }

        #endregion Base Method

        #region Private Methods

        /// <summary>
        /// Shows the progress bar, sends the car number, the raw promo field text and the card, and
        /// handles the reply on the UI thread. A blank message with a booking opens the status
        /// screen. A message is shown in a dialog, and the status screen follows when the dialog's
        /// callback runs, but only if a booking also came back.
        /// </summary>
        private void RetrieveBooking(CreditCardRegistration card)
        {
            var model = GlobalBookerModel.Instance;

            Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Visible;
            });

            model.CreateRidePayBooking(_txtCarNumber.Text, _txtPromoCode.Text, card, delegate (string message, Booking booking)
            {

                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;

                    if (string.IsNullOrWhiteSpace(message))
                    {
                        if (booking != null)
                        {
                            StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
                            // Gives the status activity three seconds to start before this host
                            // activity clears its back stack and finishes.
                            Task.Delay(new TimeSpan(0, 0, 0, 3)).ContinueWith(t => CloseActivity());
                        }
                    }
                    else
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.ride_pay), message,
                            delegate
                            {
                                if (booking != null)
                                {
                                    StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
                                    Task.Delay(new TimeSpan(0, 0, 0, 3)).ContinueWith(t => CloseActivity());
                                }
                            }).Show(ParentFragmentManager, "RidePay");
                });
            });
        }

        /// <summary>
        /// With no registered cards, it goes straight to adding one. A card whose
        /// ProviderIdentifier matches an active gateway's Identifier is booked directly. Otherwise,
        /// for each active gateway it gathers the cards matching its Identifier, plus the cards
        /// matching its GlobalIdentifier whose Identifier is not already gathered. One gathered
        /// card is booked unless its expiry is marked invalid. Several cards open a picker. None
        /// leads to AddCard.
        /// </summary>
        private void ValidateCard(CreditCardRegistration ridePaycard)
        {
            var model = GlobalBookerModel.Instance;

            var registeredCards = model.RegisteredCards?.HomeCards;
            if ((registeredCards?.Count ?? 0) <= 0)
            {
                AddCard();
                return;
            }

            var isSupported = false;
            if (model.HomeServiceDetails?.PaymentGateways != null)
                foreach (PaymentGatewaySettings paymentGateway in model.HomeServiceDetails.PaymentGateways)
                {
                    if (paymentGateway.IsActive && string.CompareOrdinal(ridePaycard?.ProviderIdentifier, paymentGateway.Identifier) == 0)
                    {
                        isSupported = true;
                        break;
                    }
                }

            if (isSupported)
            {
                RetrieveBooking(ridePaycard);
                return;
            }

            var paymentGateways = model.HomeServiceDetails?.PaymentGateways?.Where(pg => pg.IsActive);

            var validCards = new List<CreditCardRegistration>();

            if (paymentGateways != null)
                foreach (var paymentGateway in paymentGateways)
                {
                    var cards = registeredCards.Where(card => string.CompareOrdinal(card.ProviderIdentifier, paymentGateway.Identifier) == 0);
                    var cardList = cards.ToList();
                    if (cardList.Any())
                        validCards.AddRange(cardList);

                    // Example: active gateway Identifier "a" and GlobalIdentifier "g", with cards
                    // c1 (provider "a", global "g") and c2 (provider "x", global "g"). c1 is taken
                    // by Identifier, and the global match adds only c2, giving two cards and the
                    // picker.
                    var cardsForGlobalIdentifier = registeredCards.Where(card => string.CompareOrdinal(card.ProviderGlobalIdentifier, paymentGateway.GlobalIdentifier) == 0);
                    var cardListForGlobalIdentifier = cardsForGlobalIdentifier.ToList();

                    if (cardListForGlobalIdentifier.Any())
                    {
                        var pendingCards = cardListForGlobalIdentifier?.Where(card => validCards.All(validCard =>
                            string.CompareOrdinal(card.Identifier, validCard.Identifier) != 0));
                        validCards.AddRange(pendingCards);
                    }
                }

            if (validCards.Count == 1)
            {
                var validCard = validCards.First();
                // Only an explicit false sends the user to add a new card; any other value books
                // with this card.
                if (validCard?.IsValidExpiry == false)
                    AddCard();
                else
                    RetrieveBooking(validCard);
            }
            else if (validCards.Count > 1)
            {
                FragmentsManager.Instance.AddFragment((AndroidX.AppCompat.App.AppCompatActivity)Activity, Resource.Id.frameContainer,
                    new RegisteredCardsFragment(true, null, delegate (CreditCardRegistration registration, RegisteredCardsFragment fragment)
                    {
                        // The picker is removed before booking, and the booking uses the Clone()
                        // result of the chosen registration.
                        FragmentsManager.Instance.RemoveFragment((AndroidX.AppCompat.App.AppCompatActivity)Activity, fragment, true, true);
                        RetrieveBooking(registration?.Clone() as CreditCardRegistration);
                    }), false);
            }
            else
            {
                AddCard();
            }
        }

        /// <summary>
        /// Clears the host's fragment back stack, then finishes the host activity.
        /// </summary>
        private void CloseActivity()
        {
            FragmentsManager.Instance.ClearBackStack((AndroidX.AppCompat.App.AppCompatActivity)Activity);
            Activity?.Finish();
        }

        /// <summary>
        /// Opens the add-card screen for the home service's default payment gateway. The screen is
        /// removed whatever the outcome, and a booking follows only for a successful, non-null
        /// registration.
        /// </summary>
        private void AddCard()
        {
            var model = GlobalBookerModel.Instance;
            var paymentGateway = model.HomeServiceDetails?.DefaultPaymentGateway;

            FragmentsManager.Instance.AddFragment((AndroidX.AppCompat.App.AppCompatActivity)Activity, Resource.Id.frameContainer,
                new AddCardFragment(paymentGateway, true, false, false,
                    (isSuccess, registration, addCardFragment) =>
                    {
                        FragmentsManager.Instance.RemoveFragment((AndroidX.AppCompat.App.AppCompatActivity)Activity, addCardFragment, true, true);
                        if (isSuccess && registration != null)
                        {
                            RetrieveBooking(registration.Clone() as CreditCardRegistration);
                        }
                    }, IsValidProfileName));
        }

        #endregion Private Methods

        #region Interface Methods

        /// <summary>
        /// Passed to AddCardFragment as its profile-name check; it returns true, so every name
        /// passes.
        /// </summary>
        public bool IsValidProfileName(string profileName)
        {
            return true;
        }

        #endregion Interface Methods
    }
}
