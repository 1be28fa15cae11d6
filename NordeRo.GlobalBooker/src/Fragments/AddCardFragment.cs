/*
 * Collects a new payment card in a form, reformats and checks each field as it is typed, and
 * registers the card with the payment gateway and the app model. Each field's TextChanged handler
 * reformats its text through ValidationManager and then calls EnableButton, which checks every
 * field again before it sets the Save button's state. SaveCard runs the full check and the
 * caller's duplicate-name check. It then either opens an address screen first, when the gateway
 * uses address verification, or asks the gateway for a token directly. With a token, the card is
 * stored through GlobalBookerModel, the booking defaults and default tip may be updated, and the
 * result goes back through the callback given to the constructor. The card.io scanner can fill in
 * the fields once camera permission is granted.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Card.IO;
using Google.Android.Material.Snackbar;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Application = Android.App.Application;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// Implements IBackButton so that the host can send back presses to OnBackButtonClick.
    /// </summary>
    public class AddCardFragment : AndroidX.Fragment.App.Fragment, IBackButton
    {
        /// <summary>
        /// Result callback taking success, the registration and this fragment. Skip sends false
        /// with a null registration. Success sends the registered card, found again by its profile
        /// name in the model's card list, or the registration from the gateway-card screen.
        /// </summary>
        private readonly Action<bool, CreditCardRegistration, AddCardFragment> _callbackAction;
        /// <summary>
        /// Returns false when the profile name is not acceptable, and SaveCard then shows the
        /// "already exists" alert. SaveCard invokes it without a null check, so it must be
        /// supplied.
        /// </summary>
        private readonly Func<string, bool> _checkDuplicateNameFunc;
        /// <summary>
        /// Source of the accepted card types, the address-verification flag, the gateway service
        /// that issues tokens and the encryption logic. Most uses here go through
        /// null-conditionals, but SaveCard dereferences it directly.
        /// </summary>
        private readonly PaymentGatewaySettings _paymentGateway;
        private RelativeLayout _rootLayout;
        private Button _btnSkip;
        private ImageView _imgCard;
        private EditText _txtCardNumber;
        private EditText _txtCardExpiry;
        private EditText _txtCVV;
        private EditText _txtCardHolderName;
        private EditText _txtCardProfileName;
        private LinearLayout _llScanCard;
        private ImageView _imgScanCard;
        private LinearLayout _llGatewayCard;
        private TextView _btnGatewayCard;
        private CheckBox _chkAddCardAsPaymentMethod;
        private Button _btnSave;
	    private ProgressBar _progressBar;
        /// <summary>
        /// Last card-number text that the number handler wrote back into the field.
        /// </summary>
        private string _cardNumber;
        /// <summary>
        /// Last expiry text that the expiry handler wrote back into the field.
        /// </summary>
        private string _expiryDate;
        /// <summary>
        /// Scratch card model that EnableButton and ValidationFailedMessage overwrite from the
        /// field texts. SaveCard reads it to build the details it sends to the gateway.
        /// </summary>
        private readonly CreditCard _card;
        /// <summary>
        /// Chooses between the home and roaming defaults, service details and card lists
        /// throughout, and sets IsHome on the registration.
        /// </summary>
        private readonly bool _isHomeGateway;
        private readonly bool _addAsDefault;
        /// <summary>
        /// When true, the Skip button is shown and the toolbar gets no up arrow.
        /// </summary>
        private readonly bool _canBeSkipped;
        /// <summary>
        /// True unless the current booking defaults already use Card as the payment method. When
        /// true, the "add as payment method" row is shown.
        /// </summary>
        private readonly bool _showChangeDefaultPaymentMethodToCard;
        /// <summary>
        /// Makes the check of the Save button's enabled state and its disabling happen as one step,
        /// so a second tap cannot start a second save while one is in progress.
        /// </summary>
        private readonly object _addCardLock = new object();

        // request codes we use when invoking an external activity
        private const int RcLastCameraPermissionCheck = 1000;
        private const int RcCameraUpdatesPermissionCheck = 1100;
        /// <summary>
        /// Request code passed to StartActivityForResult for the card scanner.
        /// </summary>
        private const int MyScanRequestCode = 1001;

        /// <summary>
        /// Address confirmed on the address screen. Once it is set, SaveCard skips the address
        /// screen and reuses it.
        /// </summary>
        private AVSAddressDetails _addressDetails;
        /// <summary>
        /// Token the gateway returned for the card and its confirmed address. It waits here for the
        /// second pass of SaveCard.
        /// </summary>
        private string _avsToken;

        /// <summary>
        /// Stores the settings and callbacks, creates the scratch card, and reads the current
        /// defaults to decide whether to offer the payment-method checkbox.
        /// </summary>
        public AddCardFragment(PaymentGatewaySettings paymentGateway, bool isHomeGateway, bool addAsDefault, bool canBeSkipped, System.Action<bool, CreditCardRegistration, AddCardFragment> callbackAction, System.Func<string, bool> checkDuplicateNameFunc)
        {
            _paymentGateway = paymentGateway;
            _isHomeGateway = isHomeGateway;
            _addAsDefault = addAsDefault;
            _canBeSkipped = canBeSkipped;
            _callbackAction = callbackAction;
            _checkDuplicateNameFunc = checkDuplicateNameFunc;
            _card = new CreditCard();
            // Read from the shared model at construction time. If the defaults are null, the
            // checkbox is offered.
            CustomerBookingDefaults defaults = _isHomeGateway ? GlobalBookerModel.Instance.HomeBookingDefaults : GlobalBookerModel.Instance.RoamingBookingDefaults;
            _showChangeDefaultPaymentMethodToCard = true;
            if (defaults?.PaymentMethod == BookingPaymentMethod.Card)
                _showChangeDefaultPaymentMethodToCard = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with no parent view, so layout parameters from the container are not
            // applied to the root.
            View view = inflater.Inflate(Resource.Layout.AddCardFragment, null);
            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            // ToolBar
            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));

            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            // A skippable form has no up arrow, so Skip is its way out. Otherwise the navigation
            // icon removes the fragment through OnBackButtonClick.
            if (!_canBeSkipped)
            {
                var supportActionBar = ((AppCompatActivity)Activity).SupportActionBar;
                supportActionBar.SetDisplayHomeAsUpEnabled(true);
                toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };
            }

            _btnSkip = view.FindViewById<Button>(Resource.Id.btnSkip);
            _btnSkip.Visibility = _canBeSkipped ? ViewStates.Visible : ViewStates.Gone;
            // Skipping reports failure with no registration and leaves removal of the fragment to
            // the callback.
            _btnSkip.Click += (sender, args) =>
			{
			    _callbackAction?.Invoke(false, null, this);
			};

            // Card Number

            _imgCard = view.FindViewById<ImageView>(Resource.Id.imgCard);
            // Placeholder card icon drawn at 25 by 25 in the placeholder colour.
            var inactiveCard = AppStyle.ImageOfCardIcon(new RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.placeHolderColor));
            _imgCard.SetImageBitmap(inactiveCard);

            _txtCardNumber = view.FindViewById<EditText>(Resource.Id.txtCardNumber);
            // Each change runs the number through ValidateCardNumber and takes one of three
            // branches: card type not accepted, a complete number typed, or a partial number to
            // reformat.
            _txtCardNumber.TextChanged += (sender, args) =>
            {
                // When characters were removed, every length filter is dropped. The field is then
                // no longer held to the length set when a complete number was last typed, so a
                // number of another length can be entered.
                if(args.BeforeCount > args.AfterCount) 
                {
                    var filters = _txtCardNumber.GetFilters();
                    var newFilters = new IInputFilter[] { };
                    if (filters != null)
                    {
                        foreach (var inputFilter in filters)
                        {
                            if (inputFilter.GetType() != typeof(InputFilterLengthFilter))
                                newFilters = newFilters.Append(inputFilter).ToArray();

                        }
                    }

                    _txtCardNumber.SetFilters(newFilters);
                }

                var cardNumber = args.Text.ToString();
                // Validates against the gateway's accepted card types and returns, among other
                // things, the card family, the formatted number, whether the typed number is
                // complete, and whether there is room to type more.
                ValidationManager.Instance.ValidateCardNumber(cardNumber, _paymentGateway?.AcceptedCardTypes, out var cardFamily, out var formattedCardNumber, out int la,out var roomToTypeMore, out var formattedCardNumberTyped, out string errorMessage, out bool cardNotAccepted);
                // For a card type that is not accepted, an alert names the family when one was
                // detected and Save is disabled. _cardNumber is cleared and the cursor goes to
                // position 0.
                if (cardNotAccepted)
                {
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_card_type), !string.IsNullOrWhiteSpace(cardFamily) ? string.Format(Resources.GetString(Resource.String.type_cards_are_not_supported), cardFamily) : Resources.GetString(Resource.String.card_is_not_supported), Activity, false);
                    _cardNumber = string.Empty;
                    _txtCardNumber.SetSelection(_cardNumber.Length);
                    EnableButton(false);
                } else if (formattedCardNumberTyped)
                {
                    // With a complete number typed, the field is capped at the formatted length.
                    _txtCardNumber.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(formattedCardNumber.Length) });

                    if (roomToTypeMore)
                    {
                        // Only a pure insertion writes the formatted text back. Setting Text
                        // raises TextChanged again with the whole old text replaced, so
                        // BeforeCount is non-zero on that pass and the text is not written a
                        // second time.
                        if (args.BeforeCount == 0)
                        {
                            _cardNumber = formattedCardNumber;
                            _txtCardNumber.Text = _cardNumber;
                        }
                        // Moves to the expiry field and lets EnableButton decide the Save state
                        // from all fields.
                        _txtCardExpiry.RequestFocus();
                        EnableButton(true);
                    } else
                    {
                        // With no room left, the last character is cut off. A formatted value of
                        // 19 or more characters keeps its first 18; a 10-character value keeps its
                        // first 9.
                        if (formattedCardNumber.Length > 0)
                        {
                            var trimedLast = formattedCardNumber.Length >= 19 ? formattedCardNumber.Substring(0, 18) : formattedCardNumber.Substring(0, formattedCardNumber.Length - 1);
                            _txtCardNumber.Text = trimedLast;
                            _txtCardNumber.SetSelection(_txtCardNumber.Text.Length);
                            _cardNumber = trimedLast;
                        }
                        EnableButton(false);
                    }
                } else 
                {
                    // A partial number is rewritten only when formatting changed it. The nested
                    // TextChanged then sees text equal to its formatted form and stops.
                    if (string.CompareOrdinal(cardNumber, formattedCardNumber) != 0)
                    {
                        _cardNumber = formattedCardNumber;
                        _txtCardNumber.Text = _cardNumber;
                        _txtCardNumber.SetSelection(_txtCardNumber.Text.Length);
                        EnableButton(false);
                    }

                }
            };

            // MM/YY
            _txtCardExpiry = view.FindViewById<EditText>(Resource.Id.txtCardExpiry);
            // Seven characters fit the "MM / YY" form that the scanner writes.
            _txtCardExpiry.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(7) });
            _txtCardExpiry.TextChanged += (sender, args) =>
            {
                var newCardExpiry = args.Text.ToString();

                // A bare slash is widened to " /". For example "12/" becomes "12 /". The
                // assignment raises the handler again with the new text, so this pass returns.
                if (newCardExpiry.Contains("/") && !newCardExpiry.Contains(" /"))
                {
                    _txtCardExpiry.Text = _txtCardExpiry.Text.Replace("/", " /");
                    return;
                }

                // Formats the expiry and reports whether month and year are separated and whether
                // there is room to type more.
                ValidationManager.Instance.ValidateCardExpiry(newCardExpiry, out var newFormattedExpiry, out var enteredMonth, out var enteredYear, out var roomToTypeMore, out var monthYearSeparatetion);
                if (monthYearSeparatetion)
                {
                    if (roomToTypeMore)
                    {
                        // As with the card number, only an insertion writes the formatted text
                        // back, which keeps the nested TextChanged from writing again.
                        if (args.BeforeCount == 0)
                        {
                            _expiryDate = newFormattedExpiry;
                            _txtCardExpiry.Text = _expiryDate;
                        }
                        _txtCVV.RequestFocus();
                        EnableButton(true);
                    } else
                    {
                        // Month and year are present but there is no room left, so the last
                        // character is dropped. A formatted "12 / 251" becomes "12 / 25".
                        _expiryDate = newFormattedExpiry.Substring(0, newFormattedExpiry.Length - 1);
                        _txtCardExpiry.Text = _expiryDate;
                        _txtCardExpiry.SetSelection(_expiryDate.Length);
                        EnableButton(false);
                    }
                } else
                {
                    // Before the separator, input with no room left also loses its last character.
                    if (!roomToTypeMore)
                    {
						if (newFormattedExpiry.Length > 0)
						{
							_expiryDate = newFormattedExpiry.Substring(0, newFormattedExpiry.Length - 1);
							_txtCardExpiry.Text = _expiryDate;
							_txtCardExpiry.SetSelection(_expiryDate.Length);
						}
                        EnableButton(false);
                    } else
                    {
                        // Otherwise the text is rewritten only when formatting changed it, which
                        // ends the TextChanged recursion.
                        if (string.CompareOrdinal(newCardExpiry, newFormattedExpiry) != 0)
                        {
                            _expiryDate = newFormattedExpiry;
                            _txtCardExpiry.Text = _expiryDate;
                            _txtCardExpiry.SetSelection(_expiryDate.Length);
                            EnableButton(false);
                        }
                    }
                }
            };

            // CVV
            _txtCVV = view.FindViewById<EditText>(Resource.Id.txtCVV);
            _txtCVV.TextChanged += (sender, args) =>
            {
                // The expected CVV length comes from the card number field's text.
                var cvv = args.Text.ToString();
                var valid = ValidationManager.Instance.IsValidCVV(cvv, _txtCardNumber.Text, out var expectedLength);
                var filters = _txtCardNumber.GetFilters();
                // The CVV field gets a length filter at the expected length.
                var newFilters = new IInputFilter[] { new InputFilterLengthFilter(expectedLength) };
                if (filters != null)
                {
                    foreach (var inputFilter in filters)
                    {
                        if (inputFilter.GetType() != typeof(InputFilterLengthFilter))
                            newFilters.Append(inputFilter);
                    }
                }

                if (newFilters.Length > 0) _txtCVV.SetFilters(newFilters);

                // A valid CVV moves focus to the holder-name field and re-runs the full check.
                if (valid)
                {
                    _txtCardHolderName.RequestFocus();
                    EnableButton(true);
                }
                else
                {
                    EnableButton(false);
                }
            };

            // Name on Card
            _txtCardHolderName = view.FindViewById<EditText>(Resource.Id.txtCardHolderName);
            // Each name change re-runs the full check; EnableButton(true) still disables Save if
            // any field fails.
            _txtCardHolderName.TextChanged += (sender, args) =>
            {
                EnableButton(true);
            };

            // Card Profile Name
            _txtCardProfileName = view.FindViewById<EditText>(Resource.Id.txtCardProfileName);
            _txtCardProfileName.TextChanged += (sender, args) =>
            {
                EnableButton(true);
            };

            // The keyboard action saves with buttonPressed false, so it goes ahead even while the
            // Save button is disabled. Validation inside SaveCard still runs.
            _txtCardProfileName.EditorAction += (sender, args) =>
            {
                SaveCard(false);
            };

            // Scan Card
            _llScanCard = view.FindViewById<LinearLayout>(Resource.Id.llScanCard);
            // The scan option is hidden on devices without the camera feature.
            _llScanCard.Visibility = IsCameraAvailable() ? ViewStates.Visible : ViewStates.Gone;
            _llScanCard.Click += (sender, args) => { StartCardScannerActivity(); };

            _imgScanCard = view.FindViewById<ImageView>(Resource.Id.imgScanCard);
            var cameraReadyIcon = AppStyle.ImageOfCameraIcon(new RectF(0, 0, 30, 30), ContextCompat.GetColor(Application.Context, Resource.Color.scanYourCardIconColor));
            _imgScanCard.SetImageBitmap(cameraReadyIcon);

            // Gateway Card
            _llGatewayCard = view.FindViewById<LinearLayout>(Resource.Id.llGatewayCard);
            // The gateway-card option appears only when the gateway service reports it as enabled.
            _llGatewayCard.Visibility = _paymentGateway?.GatewayService?.GatewayCardEnabled == true ? ViewStates.Visible : ViewStates.Gone;
            _btnGatewayCard = view.FindViewById<TextView>(Resource.Id.btnGatewayCard);
            if (_paymentGateway?.GatewayService?.GatewayCardEnabled == true)
                _btnGatewayCard.Text = string.Format(Resources.GetString(Resource.String.enter_gateway_card_details), _paymentGateway?.GatewayService?.GatewayCardName);
            _btnGatewayCard.Click += (sender, args) =>
            {
                // Opens the gateway-card form with the same gateway and duplicate-name check. The
                // child removes itself through its callback, and only a successful registration is
                // forwarded through this fragment's own callback.
                FragmentsManager.Instance.AddFragment(
                    (AppCompatActivity)Activity,
                    Resource.Id.frameContainer,
                    new AddGatewayCardFragment(_paymentGateway, true, false, false,
                        (isSuccess, registration, addCardFragment) =>
                        {
                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, addCardFragment);
                            if (isSuccess && registration != null)
                            {
                                _callbackAction?.Invoke(true, registration, this);
                            }
                        }, _checkDuplicateNameFunc));
            };

            _btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            // With address verification, Save leads to the address screen, so the button reads
            // "next".
            if(_paymentGateway?.AVSEnabled ?? false) _btnSave.Text = Resources.GetString(Resource.String.next);
            // The checkbox exists only when this row is shown. Otherwise the field stays null, and
            // SaveCard's null-conditional check treats it as unchecked.
            if (_showChangeDefaultPaymentMethodToCard)
            {
                RelativeLayout rlAddAsPaymentMethod = view.FindViewById<RelativeLayout>(Resource.Id.rlAddAsPaymentMethod);
                rlAddAsPaymentMethod.Visibility = ViewStates.Visible;
                _chkAddCardAsPaymentMethod = view.FindViewById<CheckBox>(Resource.Id.chkAddCardAsPaymentMethod);
                // Starts checked, so by default the new card becomes the payment method.
                _chkAddCardAsPaymentMethod.Checked = true;
                _chkAddCardAsPaymentMethod.Click += (sender, args) =>
                {

                };
            }
            _btnSave.Click += (sender, args) =>
            {
                // The full validation runs here, because editing the card number does not always
                // run EnableButton again, so the button can stay enabled for a changed number.
                SaveCard(true);
            };

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            
            // Runs the full check at start-up, so an empty form opens with Save disabled.
            EnableButton();
            return view;
        }

        /// <summary>
        /// Returns an empty string only when the card type is accepted, a complete number is typed
        /// and there is room to type more. Otherwise it returns the message for an unsupported type
        /// or an invalid number.
        /// </summary>
        private string CardValidationError()
        {
            string cardNumber;
            if (!string.IsNullOrWhiteSpace(_txtCardNumber.Text))
            {
                // Whitespace is stripped before validation, so "4111 1111" is checked as
                // "41111111". A blank field is passed as null.
                cardNumber = new string(_txtCardNumber.Text?.Where(c => !char.IsWhiteSpace(c)).ToArray());
            }
            else
            {
                cardNumber = null;
            }

            ValidationManager.Instance.ValidateCardNumber(cardNumber, _paymentGateway?.AcceptedCardTypes, out string cardFamily, out string formattedCardNumber, out int la, out bool roomToTypeMore, out bool formattedCardNumberTyped, out string errorMessage, out bool cardNotAccepted);
            if (cardNotAccepted)
                return !string.IsNullOrWhiteSpace(cardFamily) ? string.Format(Resources.GetString(Resource.String.type_cards_are_not_supported), cardFamily) : Resources.GetString(Resource.String.card_is_not_supported);
            else 
                return formattedCardNumberTyped ? (roomToTypeMore ? string.Empty : Resources.GetString(Resource.String.invalid_card_number)) : Resources.GetString(Resource.String.invalid_card_number);
        }

        /// <summary>
        /// Copies the field texts into _card, then returns the first failing check's message, in
        /// this order: card number, expiry, CVV, holder name. It returns an empty string when all
        /// pass. The profile name is not checked here.
        /// </summary>
        private string ValidationFailedMessage()
        {
            string cardNumber;
            if (!string.IsNullOrWhiteSpace(_txtCardNumber.Text))
            {
                cardNumber = new string(_txtCardNumber.Text?.Where(c => !char.IsWhiteSpace(c)).ToArray());
            }
            else
            {
                cardNumber = null;
            }

            _card.CardNumber = cardNumber;
            _card.Cvv = _txtCVV.Text;
            string[] cardExpiry = { " / " };
            string expiryMonth = string.Empty;
            string expiryYear = string.Empty;
            // Splits on " / ", so "08 / 27" gives month "08" and year "27", which are stored as 8
            // and 27.
            string[] cardExpiryText = _txtCardExpiry.Text?.Split(cardExpiry, StringSplitOptions.RemoveEmptyEntries);
            if (cardExpiryText != null && cardExpiryText.Length > 0)
                expiryMonth = cardExpiryText[0];
            if (cardExpiryText != null && cardExpiryText.Length > 1)
                expiryYear = cardExpiryText[1];
            // Convert.ToInt32 throws a FormatException for a part that is not numeric.
            if (!string.IsNullOrWhiteSpace(expiryMonth))
                _card.ExpiryMonth = Convert.ToInt32(expiryMonth);
            if (!string.IsNullOrWhiteSpace(expiryYear))
                _card.ExpiryYear = Convert.ToInt32(expiryYear);
            _card.CardholderName = _txtCardHolderName.Text;

            var error = CardValidationError();
            if (!string.IsNullOrWhiteSpace(error))
                return error;


            if (!ValidationManager.Instance.IsValidExpiry(expiryMonth, expiryYear))
                return Resources.GetString(Resource.String.invalid_card_expiry);

            if (!ValidationManager.Instance.IsValidCVV(_txtCVV.Text, _txtCardNumber.Text, out var expectedLength))
                return Resources.GetString(Resource.String.invalid_card_cvv);

            if (!ValidationManager.Instance.IsValidFullName(_txtCardHolderName.Text))
                return Resources.GetString(Resource.String.invalid_card_holder_name);

            return string.Empty;
        }

        /// <summary>
        /// Saves in up to two passes. The first validates and, for address verification, opens the
        /// address screen. The second comes through AddCard with performValidation false and
        /// registers the card using the stored address and token.
        /// </summary>
        private void SaveCard(bool buttonPressed, bool performValidation = true)
        {
            // Under the lock, a tap on a disabled button returns. Otherwise the button is disabled
            // before the long work starts, so a second tap is ignored.
            lock (_addCardLock)
            {
                System.Diagnostics.Debug.WriteLine("Locked");
                if (!_btnSave.Enabled && buttonPressed)
                    return;

                _btnSave.Enabled = false;
            }


            // Clears focus and hides the keyboard using the root view's window token before any
            // alert or screen is shown.
            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
			IBinder windowToken = View.RootView.WindowToken;
			Activity?.CurrentFocus?.ClearFocus();
			imm.HideSoftInputFromWindow(windowToken, 0);

            if (performValidation)
            {
                var validationMessage = ValidationFailedMessage();
                // On failure, Save is enabled again under the same lock and the first failing
                // message is shown.
                if (!string.IsNullOrWhiteSpace(validationMessage))
                {
                    lock (_addCardLock)
                    {
                        _btnSave.Enabled = true;
                    }
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_card_details), validationMessage, Activity, false);
                    return;
                }
            }

            // The profile name goes to the caller's duplicate check. False re-enables Save and
            // stops.
            var result = _checkDuplicateNameFunc.Invoke(_txtCardProfileName.Text);
            if (!result)
            {
                _btnSave.Enabled = true;
                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_card_details), Resources.GetString(Resource.String.card_profile_already_exists), Activity, false);
                return;
            }

            // Dynamic bag sent to the gateway service and read again when the record is encrypted.
            // The ExpriryMonth spelling must match at both places. "D2" pads month 8 to "08"; a
            // year of 27 stays "27".
            dynamic cardDetails = new ExpandoObject();
            cardDetails.CardType = _card?.CardType?.GetDisplayName("en-US");
            cardDetails.CardNumber = _card?.CardNumber?.Clone() as string;
            cardDetails.CardholderName = _txtCardHolderName.Text;
            cardDetails.ExpriryMonth = _card?.ExpiryMonth.ToString("D2");
            cardDetails.ExpiryYear = _card?.ExpiryYear.ToString("D2");
            cardDetails.CVV = _card?.Cvv;

            // show the AVS 
            if (_paymentGateway.AVSEnabled && _addressDetails == null)
            {
                AVSAddressDetails addressDetails = null;
                if (GlobalBookerModel.Instance.HomeFavorite != null)
                {
                    // Prefills from a clone of the home favourite, so edits on the address screen
                    // do not change the stored favourite.
                    var homeFav = GlobalBookerModel.Instance.HomeFavorite?.Clone() as FavoriteLocation;
                    addressDetails = new AVSAddressDetails()
                    {
                        Unit = homeFav?.Address?.Unit?.Clone() as string,
                        Number = homeFav?.Address?.Number?.Clone() as string,
                        Street = homeFav?.Address?.StreetName?.Clone() as string,
                        Suburb = homeFav?.Address?.Locality1?.Clone() as string,
                        State = homeFav?.Address?.AdminLevel1?.Clone() as string,
                        PostCode = homeFav?.Address?.PostCode?.Clone() as string,
                        Country = homeFav?.Address?.Country?.Clone() as string
                    };
                }
                // The address screen reports the confirmed address, or null when it is left
                // without one.
                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new CreditCardAVSFragment(addressDetails, (addressDetails, creditCardAVSFragment) =>
                {
                    if (addressDetails != null) {
                        // Asks the gateway for a token for the card together with the confirmed
                        // address. An empty token hides the progress bar and shows a failure, and
                        // the address screen stays open.
                        _paymentGateway.GatewayService.AddCard((object)cardDetails, addressDetails, (token) =>
                        {
                            if (string.IsNullOrWhiteSpace(token))
                            {
                                Activity?.RunOnUiThread(() =>
                                {
                                    _progressBar.Visibility = ViewStates.Gone;
                                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.card_registration_failed), string.Empty, Activity, false);
                                });
                                return;
                            }

                            // On success the address screen is removed and a clone of the address
                            // and the token are stored. AddCard then runs on a task and posts the
                            // second pass to the UI thread.
                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, creditCardAVSFragment);
                            _btnSave.Enabled = true;
                            Thread.Sleep(1000);
                            _addressDetails = addressDetails?.Clone() as AVSAddressDetails;
                            _avsToken = token;
                            Task.Factory.StartNew(AddCard);
                        });
                    } else
                    {
                        // With no address the screen is removed and Save is enabled again without
                        // registering anything.
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, creditCardAVSFragment);
                        _btnSave.Enabled = true;
                        Thread.Sleep(1000);
                    }
                }), false);
            } else
            {
                // Path for no address verification, or the second pass after the address was
                // confirmed.
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Visible;
                });
                // Handles a gateway token: an empty one re-enables Save and shows a failure.
                // Otherwise the card is added to the model and the defaults step follows. Without
                // a stored address token, the gateway is asked directly, with the address only
                // when verification is on.
                System.Action<string> onTokenAction =
                (token) =>
                {
                    if (string.IsNullOrWhiteSpace(token))
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            _btnSave.Enabled = true;
                            _progressBar.Visibility = ViewStates.Gone;
                            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.card_registration_failed), string.Empty, Activity, false);
                        });
                        return;
                    }

                    // Registration named by the profile name, holding the token and the gateway's
                    // identifiers.
                    CreditCardRegistration registration = new CreditCardRegistration
                    {
                        CardName = _txtCardProfileName.Text,
                        RegisteredCreditCardIdentifier = token?.Clone() as string,//registered card identifier
                        ProviderIdentifier = _paymentGateway.Identifier?.Clone() as string,//payment provider id
                        ProviderGlobalIdentifier = _paymentGateway.GlobalIdentifier?.Clone() as string,//payment provider id
                        ProviderName = _paymentGateway.Name?.Clone() as string,
                        IsDefault = _addAsDefault,
                        IsHome = _isHomeGateway
                    };

                    // The stored details keep the card type, the encrypted expiry and an encrypted
                    // masked number.
                    CreditCardDetails details = new CreditCardDetails();
                    details.CardType = cardDetails.CardType;
                    details.KeyVersion = _paymentGateway.EncryptionLogic.KeyVersion + 1;

                    details.EncryptedExpiryMonth = _paymentGateway
                        .EncryptionLogic.Encrypt(cardDetails?.ExpriryMonth);
                    details.EncryptedExpiryYear = _paymentGateway
                        .EncryptionLogic.Encrypt(cardDetails?.ExpiryYear);
                    // Masks all but the first 4 and last 5 characters. "4111111111111111" becomes
                    // "4111****11111". A number shorter than 5 characters makes Substring throw.
                    details.MaskedCardNumber =
                        _paymentGateway.EncryptionLogic.Encrypt(
                            $"{cardDetails?.CardNumber.Substring(0, 4)}****{cardDetails?.CardNumber.Substring(cardDetails.CardNumber.Length - 5)}");
                    var model = GlobalBookerModel.Instance;
                    // A non-empty error message from the model re-enables Save, hides progress and
                    // shows the failure.
                    model.AddCard(registration, details, _isHomeGateway, (list, errorMessage) =>
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                _btnSave.Enabled = true;
                                _progressBar.Visibility = ViewStates.Gone;
                                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.card_registration_failed), errorMessage, Activity, false);
                                return;
                            }

                            // change the payment setting for the profile
                            CustomerBookingDefaults customerDefaults = _isHomeGateway ? GlobalBookerModel.Instance.HomeBookingDefaults?.Clone() as CustomerBookingDefaults : GlobalBookerModel.Instance.RoamingBookingDefaults?.Clone() as CustomerBookingDefaults;
                            ServiceDetails serviceDetails = _isHomeGateway ? GlobalBookerModel.Instance.HomeServiceDetails : GlobalBookerModel.Instance.RoamingServiceDetails;
                            // Account details are sent only for the home gateway; roaming passes
                            // null.
                            AccountDetails accountDetails = null;
                            if (_isHomeGateway)
                                accountDetails = GlobalBookerModel.Instance.AccountDetails;
                            bool updateCustomerDetails = false;
                            // The payment method becomes Card only when the checkbox exists and is
                            // checked and defaults were found.
                            if ((_chkAddCardAsPaymentMethod?.Checked ?? false) && customerDefaults != null)
                            {
                                customerDefaults.PaymentMethod = BookingPaymentMethod.Card;
                                updateCustomerDetails = true;
                            }
                            if (updateCustomerDetails)
                            {
                                // ask for a valid tip to add as default from update the profile
                                if (string.IsNullOrWhiteSpace(customerDefaults?.TipID) && serviceDetails?.ServiceSettings?.ShowTipOption == true && serviceDetails?.Tips?.Count > 0)
                                {
                                    new DefaultTipSelectionDialogFragment((info) =>
                                    {
                                        if (info != null)
                                        {
                                            // During registration the chosen tip is kept for after
                                            // registration, and ChangeDefaults is not called on
                                            // this path.
                                            if (GlobalBookerModel.Instance.LoginState == LoginState.InRegistration)
                                            {
                                                // we were registering on app, so change of defaults would be better done after registration has completed
                                                GlobalBookerModel.Instance.UpdatedTipAfterRegister(info.Identifier);
                                                // The card is found again by ordinal comparison of
                                                // profile names in the home or roaming list. If none
                                                // matches, the callback gets null.
                                                var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                                _callbackAction?.Invoke(true, card, this);
                                            }
                                            else
                                            {
                                                updateCustomerDetails = true;
                                                customerDefaults.TipID = info.Identifier;
                                                GlobalBookerModel.Instance.ChangeDefaults(customerDefaults, accountDetails?.Clone() as AccountDetails, _isHomeGateway,
                                                (message) =>
                                                {
                                                    Activity?.RunOnUiThread(() =>
                                                    {
                                                        _btnSave.Enabled = true;
                                                        _progressBar.Visibility = ViewStates.Gone;
                                                        var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                                        _callbackAction?.Invoke(true, card, this);
                                                    });
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // With the dialog left without a tip, the
                                            // payment-method change is still saved.
                                            GlobalBookerModel.Instance.ChangeDefaults(customerDefaults, accountDetails?.Clone() as AccountDetails, _isHomeGateway,
                                            (message) =>
                                            {
                                                Activity?.RunOnUiThread(() =>
                                                {
                                                    _btnSave.Enabled = true;
                                                    _progressBar.Visibility = ViewStates.Gone;
                                                    var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                                    _callbackAction?.Invoke(true, card, this);
                                                });
                                            });
                                        }
                                    }).Show(ParentFragmentManager, "Default Tip Dialog");
                                }
                                else
                                {
                                    // No tip prompt is needed, so the defaults are saved at once.
                                    // The message from ChangeDefaults is not inspected, and the
                                    // card is reported either way.
                                    GlobalBookerModel.Instance.ChangeDefaults(customerDefaults, accountDetails?.Clone() as AccountDetails, _isHomeGateway,
                                        (message) =>
                                        {
                                            Activity?.RunOnUiThread(() =>
                                            {
                                                _btnSave.Enabled = true;
                                                _progressBar.Visibility = ViewStates.Gone;
                                                var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                                _callbackAction?.Invoke(true, card, this);
                                            });
                                        });
                                }
                            }
                            else
                            {
                                // the payment method was an option but the check box wasnt checked
                                if (string.IsNullOrWhiteSpace(customerDefaults?.TipID) && serviceDetails?.ServiceSettings?.ShowTipOption == true && serviceDetails?.Tips?.Count > 0)
                                {
                                    // Tip dialog for the case where the payment method is not
                                    // being changed.
                                    new DefaultTipSelectionDialogFragment((info) =>
                                    {
                                        // A chosen tip is applied when there are defaults to
                                        // change or the app is registering; otherwise the card is
                                        // reported without changes.
                                        if (info != null && (customerDefaults != null
                                            || GlobalBookerModel.Instance.LoginState == LoginState.InRegistration))
                                        {
                                            if (GlobalBookerModel.Instance.LoginState == LoginState.InRegistration)
                                            {
                                                // we were registering on app, so change of defaults would be better done after registration has completed
                                                GlobalBookerModel.Instance.UpdatedTipAfterRegister(info.Identifier);
                                                var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                                _callbackAction?.Invoke(true, card, this);
                                            }
                                            else
                                            {
                                                updateCustomerDetails = true;
                                                customerDefaults.TipID = info.Identifier;
                                                GlobalBookerModel.Instance.ChangeDefaults(customerDefaults, accountDetails?.Clone() as AccountDetails, _isHomeGateway,
                                                (message) =>
                                                {
                                                    Activity?.RunOnUiThread(() =>
                                                    {
                                                        _btnSave.Enabled = true;
                                                        _progressBar.Visibility = ViewStates.Gone;
                                                        var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                                        _callbackAction?.Invoke(true, card, this);
                                                    });
                                                });
                                            }
                                        } else
                                        {
                                            _btnSave.Enabled = true;
                                            _progressBar.Visibility = ViewStates.Gone;
                                            var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                            _callbackAction?.Invoke(true, card, this);
                                        }
                                    }).Show(ParentFragmentManager, "Default Tip Dialog");
                                }
                                else
                                {
                                    // Nothing to change: Save is enabled again, progress is hidden
                                    // and the card is reported.
                                    _btnSave.Enabled = true;
                                    _progressBar.Visibility = ViewStates.Gone;
                                    var card = _isHomeGateway ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0) : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName, registration.CardName) == 0);
                                    _callbackAction?.Invoke(true, card, this);
                                }
                            }
                        });
                    });
                };
                // A token the gateway gave for the card and its address on the address screen is
                // used once, so the card is not registered with the gateway a second time.
                if (!string.IsNullOrWhiteSpace(_avsToken))
                {
                    // The token is cleared before use, so a later save asks the gateway again.
                    var avsToken = _avsToken;
                    _avsToken = null;
                    onTokenAction(avsToken);
                }
                else
                    _paymentGateway.GatewayService.AddCard((object)cardDetails, _paymentGateway?.AVSEnabled ?? false ? _addressDetails : null, onTokenAction);
            }

        }
        
        /// <summary>
        /// Task body for the second pass. It runs SaveCard on the UI thread without validation, and
        /// only when an address was stored.
        /// </summary>
        private void AddCard()
        {
            if (_addressDetails != null)
            {
                Activity?.RunOnUiThread(() =>
                {
                    SaveCard(false, false);
                });
            }
        }

        /// <summary>
        /// Any result with data is read as a card.io scan result, whatever the request code.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (data != null)
			{
				var scanResult = data.GetParcelableExtra(CardIOActivity.ExtraScanResult).JavaCast<CreditCard>();
				// Each field is cleared and then appended to, so its TextChanged sees an insertion
				// with BeforeCount 0 and the normal formatting runs.
				_txtCardNumber.Text = "";
                _txtCardNumber.Append(scanResult.CardNumber);
                _txtCardExpiry.Text = "";
				if (scanResult.IsExpiryValid)
                    _txtCardExpiry.Append(scanResult.ExpiryMonth.ToString("00") + " / " + scanResult.ExpiryYear.ToString("0000").Substring(2));
                _txtCVV.Text = "";
                _txtCVV.Append(scanResult.Cvv);
			}
		}

		/// <summary>
		/// With the camera permission granted, this starts the scanner and requires expiry and CVV
		/// but no postal code. useFallback asks card.io not to use the camera. Otherwise the
		/// permission is requested on a background task.
		/// </summary>
		private void StartCardScannerActivity(bool useFallback = false)
		{
			if (Activity?.CheckSelfPermission(Android.Manifest.Permission.Camera) == Permission.Granted)
			{
				var intent = new Intent(Activity, typeof(CardIOActivity));
                intent.PutExtra(CardIOActivity.ExtraRequireExpiry, true);
                intent.PutExtra(CardIOActivity.ExtraRequireCvv, true);
                intent.PutExtra(CardIOActivity.ExtraRequirePostalCode, false);
                intent.PutExtra(CardIOActivity.ExtraUseCardioLogo, false);
				intent.PutExtra(CardIOActivity.ExtraNoCamera, useFallback);
				intent.PutExtra(CardIOActivity.ExtraKeepApplicationTheme, false);
				intent.PutExtra("io.card.payment.intentSenderIsPayPal", false);

				StartActivityForResult(intent, MyScanRequestCode);
			}
			else
			{
				Task.Factory.StartNew(RequestCameraPermission);
			}
		}

		private void RequestCameraPermission()
		{
            // When Android wants a rationale, an indefinite snackbar explains it and its OK action
            // requests the permission. Otherwise the fragment requests it directly.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Android.Manifest.Permission.Camera))
            {
                Activity?.RunOnUiThread(() =>
                {
                    Snackbar.Make(_rootLayout, Resource.String.enable_camera_permission, BaseTransientBottomBar.LengthIndefinite)
                        .SetAction(Resource.String.ok, a => { ActivityCompat.RequestPermissions(Activity, new[] { Android.Manifest.Permission.Camera }, RcLastCameraPermissionCheck); })
                        .Show();
                });
            }
            else
            {
                RequestPermissions(new[] { Android.Manifest.Permission.Camera }, RcLastCameraPermissionCheck);
            }
		}

		/// <summary>
		/// Handles only the camera request code. A single granted result starts the scanner again;
		/// anything else shows an indefinite snackbar whose OK only dismisses it.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
			if (requestCode == RcLastCameraPermissionCheck)
			{
				{
					if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
					{
						if (requestCode == RcLastCameraPermissionCheck)
						{
							StartCardScannerActivity();
						}
					}
					else
					{
						Snackbar.Make(_rootLayout, Resource.String.unable_to_scan, BaseTransientBottomBar.LengthIndefinite)
							.SetAction(Resource.String.ok, view => { })
							.Show();
					}
				}
			}
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

        /// <summary>
        /// enable false forces Save off. true enables it only when the card number, expiry, CVV and
        /// holder name pass the same checks as ValidationFailedMessage and the profile name is not
        /// blank.
        /// </summary>
        private void EnableButton(bool enable = true)
        {
            bool enableButton = enable;

            if (enableButton)
            {
                string cardNumber;
                if (!string.IsNullOrWhiteSpace(_txtCardNumber.Text))
                {
                    cardNumber = new string(_txtCardNumber.Text?.Where(c => !char.IsWhiteSpace(c)).ToArray());
                }
                else
                {
                    cardNumber = null;
                }

                _card.CardNumber = cardNumber;
                _card.Cvv = _txtCVV.Text;
                string[] cardExpiry = {"/"};
                string expiryMonth = string.Empty;
                string expiryYear = string.Empty;
                // Splits on "/" and trims, so "08 / 27" gives "08" and "27", the same as the " / "
                // split in ValidationFailedMessage.
                string[] cardExpiryText = _txtCardExpiry.Text?.Split(cardExpiry, StringSplitOptions.RemoveEmptyEntries);
                if (cardExpiryText != null && cardExpiryText.Length > 0)
                    expiryMonth = cardExpiryText[0].Trim();
                if (cardExpiryText != null && cardExpiryText.Length > 1)
                    expiryYear = cardExpiryText[1].Trim();
                if (!string.IsNullOrWhiteSpace(expiryMonth))
                    _card.ExpiryMonth = Convert.ToInt32(expiryMonth);
                if (!string.IsNullOrWhiteSpace(expiryYear))
                    _card.ExpiryYear = Convert.ToInt32(expiryYear);
                _card.CardholderName = _txtCardHolderName.Text;
                if (!string.IsNullOrWhiteSpace(CardValidationError()))
                    enableButton = false;
                else if (!ValidationManager.Instance.IsValidExpiry(expiryMonth, expiryYear))
                    enableButton = false;
                else if (!ValidationManager.Instance.IsValidCVV(_txtCVV.Text, _txtCardNumber.Text, out var expectedLength))
                    enableButton = false;
                else if(!ValidationManager.Instance.IsValidFullName(_txtCardHolderName.Text))
                    enableButton = false;
                else if(string.IsNullOrWhiteSpace(_txtCardProfileName.Text) || _txtCardProfileName.Text.Trim().Length <= 0)
                    enableButton = false;
            }
            _btnSave.Enabled = enableButton;
        }

        /// <summary>
        /// Removes the fragment without calling the result callback.
        /// </summary>
        public void OnBackButtonClick()
        {
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this);
        }

        /// <summary>
        /// Reports false when the fragment has no activity.
        /// </summary>
        private bool IsCameraAvailable()
        {
            return Activity?.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCamera) ?? false;
        }
    }
}
