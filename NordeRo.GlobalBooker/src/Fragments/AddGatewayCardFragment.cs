/*
 * Android fragment that collects a card number, expiry, holder name and profile name, checks them
 * as they are typed, registers the card with a payment gateway and stores an encrypted, masked
 * copy in the shared model. The text-change handlers reformat the number and expiry and call
 * EnableButton, which refills _card from the fields and turns the Save button on or off. SaveCard
 * then runs a chain of asynchronous steps: it validates again, checks that the profile name is
 * unique, gets a token from the gateway service, adds the registration to the model, may update
 * the default payment method and tip, and finally hands the stored card, looked up by profile
 * name, to the caller's callback. _btnSave.Enabled doubles as the "save in progress" flag, guarded
 * by _addCardLock, and every failure path turns it back on. The permission methods check or
 * request camera access and then launch a card scanner activity.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Icu.Text;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Card.IO;
using Google.Android.Material.Snackbar;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// Implements IBackButton through OnBackButtonClick, which the toolbar Up arrow also calls when
    /// skipping is not allowed.
    /// </summary>
    public class AddGatewayCardFragment : AndroidX.Fragment.App.Fragment, IBackButton
    {
        /// <summary>
        /// Completion callback. A successful save passes true, the registration found in the model
        /// by profile name (null if none matches) and this fragment. Skip passes false and null.
        /// </summary>
        readonly Action<bool, CreditCardRegistration, AddGatewayCardFragment> _callbackAction;
        /// <summary>
        /// Called by SaveCard with the profile name text. A false result is treated as a duplicate
        /// name and stops the save.
        /// </summary>
        readonly Func<string, bool> _checkDuplicateNameFunc;
        /// <summary>
        /// Supplies the card length limit, the AVS flag, the gateway service that issues the token,
        /// the identifiers copied into the registration and the encryption logic for the stored
        /// copy. Most of these are read without a null check inside SaveCard.
        /// </summary>
        readonly PaymentGatewaySettings _paymentGateway;

        RelativeLayout _rootLayout;
        Button _btnSkip;
        ImageView _imgCard;
        EditText _txtCardNumber;
        EditText _txtCardExpiry;
        EditText _txtCardHolderName;
        EditText _txtCardProfileName;
        CheckBox _chkAddCardAsPaymentMethod;
        Button _btnSave;
        ProgressBar _progressBar;

        string _cardNumber;
        string _expiryDate;
        /// <summary>
        /// One instance for the fragment's lifetime. EnableButton and ValidationFailedMessage
        /// overwrite its number, expiry and holder name from the fields on each call, and SaveCard
        /// reads the number and expiry from it when building the gateway request.
        /// </summary>
        readonly CreditCard _card;

        /// <summary>
        /// Fixed at construction. _isHomeGateway picks, in every branch, between the home and
        /// roaming defaults, service details and registered card list.
        /// </summary>
        readonly bool _isHomeGateway, _addAsDefault, _canBeSkipped, _showChangeDefaultPaymentMethodToCard;

        /// <summary>
        /// Request code for the camera permission. OnRequestPermissionsResult acts only on results
        /// tagged with it.
        /// </summary>
        const int RcLastCameraPermissionCheck = 1000;
        const int RcCameraUpdatesPermissionCheck = 1100;
        /// <summary>
        /// Request code attached to the scanner intent, so the scan result can be told apart from
        /// other activity results.
        /// </summary>
        const int MyScanRequestCode = 1001;

        /// <summary>
        /// Billing address for address verification. SaveCard passes it to the gateway only when
        /// AVSEnabled is set, and AddCard does nothing while it is null.
        /// </summary>
        AVSAddressDetails _addressDetails;

        /// <summary>
        /// Serialises reading and setting _btnSave.Enabled between SaveCard entry and its
        /// validation failure path.
        /// </summary>
        readonly Object _addCardLock = new object();

        /// <summary>
        /// The callbacks and flags are kept for the fragment's lifetime. Nothing here touches
        /// views, since they exist only after OnCreateView.
        /// </summary>
        public AddGatewayCardFragment(PaymentGatewaySettings paymentGateway, bool isHomeGateway, bool addAsDefault,
            bool canBeSkipped, Action<bool, CreditCardRegistration, AddGatewayCardFragment> callbackAction, Func<string, bool> checkDuplicateNameFunc)
        {
            _paymentGateway = paymentGateway;
            _isHomeGateway = isHomeGateway;
            _addAsDefault = addAsDefault;
            _canBeSkipped = canBeSkipped;
            _callbackAction = callbackAction;
            _checkDuplicateNameFunc = checkDuplicateNameFunc;
            // A single reused card object, so values from an earlier save stay on it until
            // EnableButton or validation overwrite them.
            _card = new CreditCard();
            _showChangeDefaultPaymentMethodToCard = true;
            // The checkbox offering to make this card the default payment is hidden when the
            // current defaults for this gateway already use Card.
            var customerDefaults = _isHomeGateway
                ? GlobalBookerModel.Instance.HomeBookingDefaults as CustomerBookingDefaults
                : GlobalBookerModel.Instance.RoamingBookingDefaults as CustomerBookingDefaults;
            // When no defaults object exists for the chosen gateway, the null-conditional makes
            // the comparison false and the checkbox stays visible.
            if (customerDefaults?.PaymentMethod == BookingPaymentMethod.Card)
                _showChangeDefaultPaymentMethodToCard = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // The layout is inflated with no parent. The fragment system attaches the returned
            // view itself.
            var v = inflater.Inflate(Resource.Layout.AddGatewayCardFragment, null);

            _rootLayout = v.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolbar = v.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // The toolbar is coloured from resources and installed as the activity's support
            // action bar, so the Up arrow set below belongs to it.
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity,
                Resource.Color.toolbarColor)));
            ((AppCompatActivity) Activity).SetSupportActionBar(toolbar);
            // When the screen cannot be skipped, the toolbar Up arrow acts like the back button.
            if (!_canBeSkipped)
            {
                // SupportActionBar is the toolbar set just above. Enabling Up shows the navigation
                // icon whose click is wired next.
                var ab = ((AppCompatActivity) Activity).SupportActionBar;
                ab.SetDisplayHomeAsUpEnabled(true);
                toolbar.NavigationClick += (sender, args) =>
                {
                    OnBackButtonClick();
                };
            }

            _btnSkip = v.FindViewById<Button>(Resource.Id.btnSkip);
            // Skip is shown only when the constructor allowed skipping. Otherwise the Up arrow is
            // the way out.
            _btnSkip.Visibility = _canBeSkipped ? ViewStates.Visible : ViewStates.Gone;
            _btnSkip.Click += (sender, args) =>
            {
                // Skipping reports no card: false with a null registration.
                _callbackAction?.Invoke(false, null, this);
            };
            _imgCard = v.FindViewById<ImageView>(Resource.Id.imgCard);
            // The card icon is drawn as a 25 by 25 bitmap in the placeholder colour rather than
            // loaded from a drawable.
            var bitmap = AppStyle.ImageOfCardIcon(new RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context,
                Resource.Color.placeHolderColor));
            _imgCard.SetImageBitmap(bitmap);

            _txtCardNumber = v.FindViewById<EditText>(Resource.Id.txtCardNumber);
            // Each change validates the whole current text, not just the typed characters, so
            // paste and delete follow the same path.
            _txtCardNumber.TextChanged += (sender, args) =>
            {
                // More characters replaced than added means a deletion or shrinking edit.
                if (args.BeforeCount > args.AfterCount)
                {
                    // Deleting so remove limit
                    var filters = _txtCardNumber.GetFilters();
                    // The new filter list keeps every filter except length filters. It is applied
                    // only when at least one filter remains.
                    var newFilters = new IInputFilter[] { };
                    if (filters != null)
                    {
                        foreach (var filter in filters)
                        {
                            if (filter.GetType() != typeof(InputFilterLengthFilter))
                                newFilters = newFilters.Append(filter).ToArray();
                        }
                    }
                    if (newFilters.Any())
                        _txtCardNumber.SetFilters(newFilters);
                }
                // args.Text is the field's full new content after the edit.
                var text = args.Text.ToString();
                // The gateway's maximum card length is used when present, and 19 digits otherwise.
                // The validator reports whether the text is acceptable so far (allowText) and
                // whether it is a valid number (isValid).
                ValidationManager.Instance.ValidateGatewayCardNumber(text,
                    _paymentGateway?.GatewayCardMaxLength ?? 19, out var allowText, out var isValid);
                // Save can be enabled only when both flags are true. Either flag false disables it
                // straight away.
                if (isValid)
                {
                    if (allowText)
                    {
                        // BeforeCount 0 means text was only inserted. Writing Text back fires
                        // TextChanged again, and that nested call sees a replacement rather than a
                        // pure insert, so it does not loop.
                        if (args.BeforeCount == 0)
                        {
                            _cardNumber = text;
                            _txtCardNumber.Text = _cardNumber;
                        }

                        // A card number that is valid and allowed moves focus on to the expiry
                        // field.
                        _txtCardExpiry.RequestFocus();

                        // EnableButton with its default argument still checks expiry, holder name
                        // and profile name, so a good number alone does not enable Save.
                        EnableButton();
                    }
                    else
                    {
                        EnableButton(false);
                    }
                }
                else
                {
                    EnableButton(false);
                }
            };

            _txtCardExpiry = v.FindViewById<EditText>(Resource.Id.txtCardExpiry);
            // Seven characters fits "MM / YY" with the spaced separator.
            _txtCardExpiry.SetFilters(new IInputFilter[] {new InputFilterLengthFilter(7)});
            _txtCardExpiry.TextChanged += (sender, args) =>
            {
                // The whole field text is used, so the separator check below sees characters typed
                // earlier as well.
                string text = args.Text.ToString();

                // A bare "/" is rewritten as " /" first, and this pass then stops. Setting Text
                // fires the handler again with the reformatted value, for example "12/" becomes
                // "12 /".
                if (text.Contains("/"))
                {
                    if (!text.Contains(" /"))
                    {
                        _txtCardExpiry.Text = _txtCardExpiry.Text.Replace("/", " /");
                        return;
                    }
                }

                // The validator returns a reformatted newText and two flags that choose one of the
                // branches below: updateListener marks a complete or changed value, and
                // allowTyping says whether the last input is accepted.
                ValidationManager.Instance.ValidateCardExpiry(text, out var newText, out var backSpace, out var isValid,
                    out var allowTyping, out var updateListener);
                // With updateListener set, an accepted value is written back and focus moves on. A
                // rejected one loses its last character.
                if (updateListener)
                {
                    if (allowTyping)
                    {
                        // The formatted value is written back only for pure insertions, so
                        // deleting does not get reformatted against the user.
                        if (args.BeforeCount == 0)
                        {
                            _expiryDate = newText;
                            _txtCardExpiry.Text = _expiryDate;
                        }
                        // An accepted expiry moves focus to the holder name, in the same way the
                        // card number moves focus to the expiry.
                        _txtCardHolderName.RequestFocus();
                        EnableButton();
                    }
                    else
                    {
                        // The last character typed is not accepted, so it is removed and the caret
                        // is put back at the end.
                        _expiryDate = newText.Substring(0, newText.Length - 1);
                        _txtCardExpiry.Text = _expiryDate;
                        _txtCardExpiry.SetSelection(_expiryDate.Length);
                        EnableButton(false);
                    }
                }
                else if (!allowTyping)
                {
                    // Guarded because newText can be empty here, and Substring(0, -1) would throw.
                    if (newText.Length > 0)
                    {
                        _expiryDate = newText.Substring(0, newText.Length - 1);
                        _txtCardExpiry.Text = _expiryDate;
                        _txtCardExpiry.SetSelection(_expiryDate.Length);
                    }

                    EnableButton(false);
                }
                else if (string.CompareOrdinal(text, newText) != 0)
                {
                    _expiryDate = newText;
                    _txtCardExpiry.Text = _expiryDate;
                    _txtCardExpiry.SetSelection(_expiryDate.Length);
                    EnableButton(false);
                }
            };

            _txtCardHolderName = v.FindViewById<EditText>(Resource.Id.txtCardHolderName);
            // Any edit to the holder name re-evaluates Save.
            _txtCardHolderName.TextChanged += (sender, args) =>
            {
                EnableButton();
            };

            _txtCardProfileName = v.FindViewById<EditText>(Resource.Id.txtCardProfileName);
            // The profile name is part of the EnableButton check, so typing here can enable Save.
            _txtCardProfileName.TextChanged += (sender, args) =>
            {
                EnableButton();
            };
            // The keyboard action on the last field saves directly. buttonPressed false means the
            // disabled-button guard in SaveCard is not applied, but validation still runs.
            _txtCardProfileName.EditorAction += (sender, args) =>
            {
                SaveCard(false);
            };


            _btnSave = v.FindViewById<Button>(Resource.Id.btnSave);
            // The checkbox and its row exist on screen only in this branch. Otherwise
            // _chkAddCardAsPaymentMethod stays null, which SaveCard treats as unchecked.
            if (_showChangeDefaultPaymentMethodToCard)
            {
                var rlChangeDefaultPaymentMethod = v.FindViewById<RelativeLayout>(Resource.Id.rlAddAsPaymentMethod);
                rlChangeDefaultPaymentMethod.Visibility = ViewStates.Visible;
                _chkAddCardAsPaymentMethod = v.FindViewById<CheckBox>(Resource.Id.chkAddCardAsPaymentMethod);
                // Checked by default, so saving normally also switches the default payment method
                // to Card.
                _chkAddCardAsPaymentMethod.Checked = true;
                _chkAddCardAsPaymentMethod.Click += (s, e) =>
                {
                };
            }
            _btnSave.Click += (sender, args) =>
            {
                // The fields are validated again here, because EnableButton does not check the
                // card number.
                SaveCard(true);
            };
            // The progress bar is shown while the gateway request runs and hidden on every
            // completion path.
            _progressBar = v.FindViewById<ProgressBar>(Resource.Id.progressBar);

            // Sets the starting Save state from whatever the fields hold when the view is first
            // created.
            EnableButton();

            return v;
        }

        /// <summary>
        /// Returns an empty string when the number is valid and allowed, otherwise the
        /// invalid-number message. Whitespace is stripped before checking.
        /// </summary>
        string CardValidationError()
        {
            // If Text is null, the null-conditional chain yields a null array and new string gives
            // an empty string. "1234 5678" becomes "12345678".
            string number = new string(_txtCardNumber.Text?.Where(c => !char.IsWhiteSpace(c)).ToArray());
            ValidationManager.Instance.ValidateGatewayCardNumber(number,
                _paymentGateway?.GatewayCardMaxLength ?? 19, out var allowTyping, out var isValid);

            if (!isValid)
                return Resources.GetString(Resource.String.invalid_card_number);
            // The validator's two flags fold into one message: the result is empty only when the
            // number is both valid and allowed.
            return allowTyping ? string.Empty : Resources.GetString(Resource.String.invalid_card_number);
        }

        /// <summary>
        /// Copies the field values into _card and returns the first failing message in this order:
        /// number, expiry, holder name. It returns an empty string when all pass.
        /// </summary>
        string ValidationFailedMessage()
        {
            // The stored number has spaces removed, matching what CardValidationError checks.
            string number = new string(_txtCardNumber.Text?.Where(c => !char.IsWhiteSpace(c)).ToArray());
            _card.CardNumber = number;

            // Splitting on " / " matches the spaced form the expiry handler produces. "12 / 25"
            // gives month "12" and year "25".
            var split = new[] { " / " };
            var month = string.Empty;
            var year = string.Empty;
            // This splits on the exact " / " separator. Both parts must be numeric, or
            // Convert.ToInt32 throws.
            var expiryParts = _txtCardExpiry.Text?.Split(split, StringSplitOptions.RemoveEmptyEntries);
            if (expiryParts != null && expiryParts.Length > 0)
                month = expiryParts[0];
            if (expiryParts != null && expiryParts.Length > 1)
                year = expiryParts[1];

            // ExpiryMonth and ExpiryYear are set only when parts exist, so a missing part leaves
            // the value from an earlier call on _card.
            if (!string.IsNullOrWhiteSpace(month))
                _card.ExpiryMonth = Convert.ToInt32(month);
            if (!string.IsNullOrWhiteSpace(year))
                _card.ExpiryYear = Convert.ToInt32(year);
            _card.CardholderName = _txtCardHolderName.Text;

            // The number is checked first, so a bad number is reported even when expiry and name
            // are also wrong.
            string validationError = CardValidationError();
            if (!string.IsNullOrWhiteSpace(validationError))
                return validationError;

            // Expiry is checked before holder name, and the first failure's message is returned.
            return !ValidationManager.Instance.IsValidExpiry(month, year)
                ? Resources.GetString(Resource.String.invalid_card_expiry)
                : !ValidationManager.Instance.IsValidFullName(_txtCardHolderName.Text)
                    ? Resources.GetString(Resource.String.invalid_card_holder_name)
                    : string.Empty;
        }

        /// <summary>
        /// buttonPressed true makes a tap on a disabled Save a no-op. performValidation false, used
        /// by AddCard, skips the field checks, but the duplicate-name check and the whole gateway
        /// chain still run.
        /// </summary>
        void SaveCard(bool buttonPressed, bool performValidation = true)
        {
            // The lock only guards the check-and-disable of the Save button, so a second tap on
            // the button is dropped while a save is running. The editor action passes
            // buttonPressed false and skips this check.
            lock (_addCardLock)
            {
                System.Diagnostics.Debug.WriteLine("Locked");
                if (!_btnSave.Enabled && buttonPressed)
                    return;
                // The button stays disabled for the whole save and is re-enabled on every failure
                // path below.
                _btnSave.Enabled = false;
            }

            // Hiding the keyboard before any alert or dialog keeps it from covering the message.
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            // The window token is read before focus is cleared so the keyboard can still be hidden
            // from this window.
            var windowToken = View.RootView.WindowToken;
            Activity?.CurrentFocus?.ClearFocus();
            imm.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);

            // Validation also refills _card, which supplies the number and expiry for the gateway
            // request below.
            if (performValidation)
            {
                var validationError = ValidationFailedMessage();

                if (!string.IsNullOrWhiteSpace(validationError))
                {
                    // Re-enabled under the same lock as the entry check, so a new tap sees a
                    // consistent state.
                    lock (_addCardLock)
                    {
                        _btnSave.Enabled = true;
                    }
                    // The alert title is the generic invalid-details text. The body is the
                    // specific message from ValidationFailedMessage.
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_card_details)
                        , validationError, Activity);

                    return;
                }
            }

            // Profile names must be unique. The saved card is later found again by an ordinal
            // match on CardName, so a duplicate name could return a different card to the caller.
            var nameIsUnique = _checkDuplicateNameFunc.Invoke(_txtCardProfileName.Text);
            if (!nameIsUnique)
            {
                _btnSave.Enabled = true;
                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_card_details)
                    , Resources.GetString(Resource.String.card_profile_already_exists)
                    , Activity);
                return;
            }

            // An ExpandoObject carries the card to the gateway as a dynamic object. The encryption
            // step below reads the same member names, ExpriryMonth included, so renaming one side
            // requires renaming the other.
            dynamic cardDetails = new System.Dynamic.ExpandoObject();
            // The card type is rendered as its display name using the en-US culture.
            cardDetails.CardType = _card?.CardType?.GetDisplayName("en-US");
            cardDetails.CardNumber = _card?.CardNumber?.Clone() as string;
            cardDetails.CardholderName = _txtCardHolderName.Text;
            // "D2" pads to at least two digits: month 3 becomes "03". A four-digit year such as
            // 2025 stays "2025", because D2 only sets a minimum width.
            cardDetails.ExpriryMonth = _card?.ExpiryMonth.ToString("D2");
            cardDetails.ExpiryYear = _card?.ExpiryYear.ToString("D2");

            // The progress bar is posted to the UI thread so it appears before the gateway call
            // begins.
            Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Visible;
            });
            // The provider signals failure with a null or blank token. This callback can run off
            // the UI thread, so view changes are posted to it.
            _paymentGateway.GatewayService.AddCard((object)cardDetails,
                _paymentGateway?.AVSEnabled ?? false ? _addressDetails : null, token =>
                {
                    // A null, empty or whitespace token is failure. Save and the progress bar are
                    // restored and a generic failure alert is shown with no detail text.
                    if (String.IsNullOrWhiteSpace(token))
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            _btnSave.Enabled = true;
                            _progressBar.Visibility = ViewStates.Gone;
                            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.card_registration_failed),
                                string.Empty
                                , Activity);
                        });
                        return;
                    }

                    var model = GlobalBookerModel.Instance;
                    // The registration links the profile name to the gateway token and the
                    // gateway's identifiers. IsDefault and IsHome come straight from the
                    // constructor flags.
                    CreditCardRegistration cardRegistration = new CreditCardRegistration
                    {
                        CardName = _txtCardProfileName.Text,
                        RegisteredCreditCardIdentifier = token?.Clone() as string,
                        ProviderIdentifier = _paymentGateway.Identifier?.Clone() as string,
                        ProviderGlobalIdentifier = _paymentGateway.GlobalIdentifier?.Clone() as string,
                        ProviderName = _paymentGateway.Name?.Clone() as string,
                        IsDefault = _addAsDefault,
                        IsHome = _isHomeGateway
                    };

                    // For a 16-digit number "1234567812345678" the masked text is "1234****45678":
                    // four leading digits, four asterisks, then the last five characters. It is
                    // encrypted together with the expiry parts, and the key version is recorded as
                    // EncryptionLogic.KeyVersion plus one.
                    CreditCardDetails cNum = new CreditCardDetails
                    {
                        CardType = cardDetails.CardType,
                        KeyVersion = _paymentGateway.EncryptionLogic.KeyVersion + 1,
                        EncryptedExpiryMonth = _paymentGateway.EncryptionLogic.Encrypt(cardDetails.ExpriryMonth),
                        EncryptedExpiryYear = _paymentGateway.EncryptionLogic.Encrypt(cardDetails.ExpiryYear),
                        MaskedCardNumber = _paymentGateway.EncryptionLogic.Encrypt(
                            string.Format("{0}****{1}", cardDetails.CardNumber.Substring(0, 4),
                                cardDetails.CardNumber.Substring(cardDetails.CardNumber.Length - 5)))
                    };

                    // The stored copy is encrypted per field, and the card number goes in masked
                    // with only its first four and last few digits in clear.
                    model.AddCard(cardRegistration, cNum, _isHomeGateway, (list, errorMessage) =>
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            // On failure the button and progress bar are restored and the model's
                            // message is shown as detail, so the user can retry.
                            if (!string.IsNullOrWhiteSpace(errorMessage))
                            {
                                _btnSave.Enabled = true;
                                _progressBar.Visibility = ViewStates.Gone;
                                MessageDisplayManager.Instance.DisplayAlertBox(
                                Resources.GetString(Resource.String.card_registration_failed)
                                , errorMessage
                                , Activity);
                            }
                            else
                            {
                                // The defaults of the home or roaming gateway are chosen to match
                                // where this card was added. Account details are sent only for the
                                // home gateway.
                                var customerDefaults = _isHomeGateway
                                    ? GlobalBookerModel.Instance.HomeBookingDefaults?.Clone() as
                                        CustomerBookingDefaults
                                    : GlobalBookerModel.Instance.RoamingBookingDefaults?.Clone() as
                                        CustomerBookingDefaults;
                                // The service details decide below whether a default tip should be
                                // requested.
                                var serviceDetails = _isHomeGateway
                                    ? GlobalBookerModel.Instance.HomeServiceDetails
                                    : GlobalBookerModel.Instance.RoamingServiceDetails;
                                // Stays null for the roaming gateway, so ChangeDefaults then
                                // receives null account details.
                                AccountDetails accountDetails = null;
                                if (_isHomeGateway)
                                    accountDetails = GlobalBookerModel.Instance.AccountDetails;
                                // Becomes true only when the checkbox was shown and ticked and
                                // defaults exist. It selects which of the two branches below runs.
                                var updateCustomerDetails = false;
                                // The checkbox exists only when it was shown, so a null checkbox
                                // counts as unchecked and the default payment method is left
                                // alone.
                                if ((_chkAddCardAsPaymentMethod?.Checked ?? false)
                                    && customerDefaults != null)
                                {
                                    customerDefaults.PaymentMethod = BookingPaymentMethod.Card;
                                    updateCustomerDetails = true;
                                }
                                if (updateCustomerDetails)
                                {
                                    // A default tip is asked for only when none is set yet, the
                                    // service offers tips, and there is at least one tip to choose
                                    // from.
                                    if (string.IsNullOrWhiteSpace(customerDefaults?.TipID)
                                        && serviceDetails?.ServiceSettings?.ShowTipOption == true
                                        && serviceDetails?.Tips?.Count > 0)
                                    {
                                        // Ask user to select the default tip option for booking
                                        var defaultTipOption = new DefaultTipSelectionDialogFragment(info =>
                                        {
                                            // A non-null info means a tip was picked.
                                            if (info != null)
                                            {
                                                // While the user is still registering, the chosen
                                                // tip goes to UpdatedTipAfterRegister, and the
                                                // payment-method change held in customerDefaults is
                                                // not passed to ChangeDefaults.
                                                if (GlobalBookerModel.Instance.LoginState == LoginState.InRegistration)
                                                {
                                                    GlobalBookerModel.Instance.UpdatedTipAfterRegister(info.Identifier);

                                                    // During registration the tip goes through
                                                    // UpdatedTipAfterRegister instead of ChangeDefaults.
                                                    // The caller is notified here without the Save
                                                    // button or progress bar being reset.
                                                    var card = _isHomeGateway
                                                        ? model.RegisteredCards?.HomeCards
                                                            ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                cardRegistration.CardName) == 0)
                                                        : model.RegisteredCards?.RoamingCards
                                                            ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                cardRegistration.CardName) == 0);
                                                    // The card is looked up in the model's home or
                                                    // roaming list by exact profile name.
                                                    _callbackAction?.Invoke(true, card, this);
                                                }
                                                else
                                                {
                                                    updateCustomerDetails = true;
                                                    // The tip and the Card payment method are saved
                                                    // together in one ChangeDefaults call.
                                                    customerDefaults.TipID = info.Identifier;
                                                    GlobalBookerModel.Instance.ChangeDefaults(customerDefaults
                                                        , accountDetails?.Clone() as AccountDetails,
                                                        _isHomeGateway,
                                                        message =>
                                                        {
                                                            // Once ChangeDefaults answers, the reply is moved to
                                                            // the UI thread, the button and progress are reset,
                                                            // and the stored card is handed to the caller.
                                                            Activity?.RunOnUiThread(() =>
                                                            {
                                                                _btnSave.Enabled = true;
                                                                _progressBar.Visibility = ViewStates.Gone;
                                                                var card = _isHomeGateway
                                                                    ? model.RegisteredCards?.HomeCards
                                                                        ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                            cardRegistration.CardName) == 0)
                                                                    : model.RegisteredCards?.RoamingCards
                                                                        ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                            cardRegistration.CardName) == 0);
                                                                _callbackAction?.Invoke(true, card, this);
                                                            });
                                                        });
                                                }
                                            }
                                            else
                                            {
                                                // The user dismissed the tip dialog without
                                                // choosing, but the payment method change must still
                                                // be saved.
                                                GlobalBookerModel.Instance.ChangeDefaults(customerDefaults
                                                    , accountDetails?.Clone() as AccountDetails,
                                                    _isHomeGateway,
                                                    message =>
                                                    {
                                                        Activity?.RunOnUiThread(() =>
                                                        {
                                                            _btnSave.Enabled = true;
                                                            _progressBar.Visibility = ViewStates.Gone;
                                                            var card = _isHomeGateway
                                                                ? model.RegisteredCards?.HomeCards
                                                                    ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                        cardRegistration.CardName) == 0)
                                                                : model.RegisteredCards?.RoamingCards
                                                                    ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                        cardRegistration.CardName) == 0);
                                                            _callbackAction?.Invoke(true, card, this);
                                                        });
                                                    });
                                            }
                                        });
                                        // The dialog is shown through the parent fragment manager.
                                        // Its callback, not this method, finishes the flow.
                                        defaultTipOption.Show(ParentFragmentManager, "Default Tip Dialog");
                                    }
                                    else
                                    {
                                        // No tip needs choosing, so only the payment-method change
                                        // is saved before the card is returned.
                                        GlobalBookerModel.Instance.ChangeDefaults(customerDefaults
                                            , accountDetails?.Clone() as AccountDetails,
                                            _isHomeGateway,
                                            message =>
                                            {
                                                Activity?.RunOnUiThread(() =>
                                                {
                                                    _btnSave.Enabled = true;
                                                    _progressBar.Visibility = ViewStates.Gone;
                                                    var card = _isHomeGateway
                                                        ? model.RegisteredCards?.HomeCards
                                                            ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                cardRegistration.CardName) == 0)
                                                        : model.RegisteredCards?.RoamingCards
                                                            ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                cardRegistration.CardName) == 0);
                                                    _callbackAction?.Invoke(true, card, this);
                                                });
                                            });
                                    }
                                }
                                else
                                {
                                    // No payment-method change is pending here. A missing tip is
                                    // the only thing that can lead to a ChangeDefaults call.
                                    if (string.IsNullOrWhiteSpace(customerDefaults?.TipID)
                                        && serviceDetails?.ServiceSettings?.ShowTipOption == true
                                        && serviceDetails?.Tips?.Count > 0)
                                    {
                                        // Ask user to select the default tip option for booking
                                        var defaultTipOption = new DefaultTipSelectionDialogFragment(info =>
                                        {
                                            // A chosen tip is applied only when it has somewhere
                                            // to go: the registration path, or an existing
                                            // defaults object to update.
                                            if (info != null && (customerDefaults != null
                                                || GlobalBookerModel.Instance.LoginState == LoginState.InRegistration))
                                            {
                                                if (GlobalBookerModel.Instance.LoginState == LoginState.InRegistration)
                                                {
                                                    // Same registration path as above: the tip is
                                                    // recorded after registration and the card is
                                                    // returned without resetting the button or progress
                                                    // bar.
                                                    GlobalBookerModel.Instance.UpdatedTipAfterRegister(info.Identifier);

                                                    var card = _isHomeGateway
                                                        ? model.RegisteredCards?.HomeCards
                                                            ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                cardRegistration.CardName) == 0)
                                                        : model.RegisteredCards?.RoamingCards
                                                            ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                cardRegistration.CardName) == 0);
                                                    _callbackAction?.Invoke(true, card, this);
                                                }
                                                else
                                                {
                                                    updateCustomerDetails = true;
                                                    customerDefaults.TipID = info.Identifier;
                                                    // Saves a defaults copy in which only the tip
                                                    // changed, since no payment-method change is pending
                                                    // on this path.
                                                    GlobalBookerModel.Instance.ChangeDefaults(customerDefaults
                                                        , accountDetails?.Clone() as AccountDetails,
                                                        _isHomeGateway,
                                                        message =>
                                                        {
                                                            Activity?.RunOnUiThread(() =>
                                                            {
                                                                _btnSave.Enabled = true;
                                                                _progressBar.Visibility = ViewStates.Gone;
                                                                var card = _isHomeGateway
                                                                    ? model.RegisteredCards?.HomeCards
                                                                        ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                            cardRegistration.CardName) == 0)
                                                                    : model.RegisteredCards?.RoamingCards
                                                                        ?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                                            cardRegistration.CardName) == 0);
                                                                _callbackAction?.Invoke(true, card, this);
                                                            });
                                                        });
                                                }
                                            }
                                            else
                                            {
                                                // There is no pending change to save, so closing the
                                                // tip dialog without a choice just hands back the
                                                // card.
                                                _btnSave.Enabled = true;
                                                _progressBar.Visibility = ViewStates.Gone;
                                                // This runs inside the dialog callback, on whichever
                                                // thread the dialog invokes it.
                                                var card = _isHomeGateway
                                                    ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                        cardRegistration.CardName) == 0)
                                                    : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                        cardRegistration.CardName) == 0);
                                                _callbackAction?.Invoke(true, card, this);
                                            }
                                        });
                                        defaultTipOption.Show(ParentFragmentManager, "Default Tip Dialog");
                                    }
                                    else
                                    {
                                        // Neither defaults nor a tip need changing, so the card is
                                        // returned at once. This runs already on the UI thread
                                        // from the outer RunOnUiThread.
                                        _btnSave.Enabled = true;
                                        _progressBar.Visibility = ViewStates.Gone;
                                        var card = _isHomeGateway
                                            ? model.RegisteredCards?.HomeCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                cardRegistration.CardName) == 0)
                                            : model.RegisteredCards?.RoamingCards?.FirstOrDefault(card => string.CompareOrdinal(card.CardName,
                                                cardRegistration.CardName) == 0);
                                        _callbackAction?.Invoke(true, card, this);
                                    }
                                }
                            }
                        });
                    });
                }, true);
        }

        /// <summary>
        /// Saves again without validation, and only once AVS address details are present.
        /// </summary>
        void AddCard()
        {
            // Nothing happens until address details are set. The save runs on the UI thread
            // because SaveCard reads and changes views, and it passes false for buttonPressed so a
            // disabled Save button does not block it.
            if (_addressDetails != null)
            {
                Activity?.RunOnUiThread(() =>
                {
                    SaveCard(false, false);
                });
            }
        }

        /// <summary>
        /// useFallback is passed to the scanner as noCamera. Without the camera permission, the
        /// scanner is not started and the permission is requested instead.
        /// </summary>
        void StartCardScannerActivity(bool useFallback = false)
        {
            // If Activity is null, the comparison is between null and Granted and is false, so the
            // request path runs.
            if (Activity
                ?.CheckSelfPermission(Android.Manifest.Permission.Camera) ==
                Permission.Granted) //no need to request now
            {
                // The scanner is asked to require expiry and CVV, not a postal code, and to hide
                // its own logo. noCamera comes from useFallback.
                Intent scanIntent = new Intent(Activity, typeof(CardIOActivity));
                scanIntent.PutExtra("io.card.payment.requireExpiry", true);
                scanIntent.PutExtra("io.card.payment.requireCVV", true);
                scanIntent.PutExtra("io.card.payment.requirePostalCode", false);
                scanIntent.PutExtra("io.card.payment.useCardIOLogo", false);
                scanIntent.PutExtra("io.card.payment.noCamera", useFallback);
                scanIntent.PutExtra("io.card.payment.keepApplicationTheme", false);
                scanIntent.PutExtra("io.card.payment.intentSenderIsPayPal", false);

                // Started from the fragment, so the result is delivered with MyScanRequestCode to
                // this fragment's activity-result handling.
                StartActivityForResult(scanIntent, MyScanRequestCode);
            }
            else
            {
                // The request runs on a worker thread, and the rationale Snackbar is posted back
                // to the UI thread.
                System.Threading.Tasks.Task.Factory.StartNew(RequestCameraPermission);
            }
        }

        void RequestCameraPermission()
        {
            // Android returns true here when the user denied the permission before without
            // blocking further requests, so an explanation is shown first.
            if (global::AndroidX.Core.App.ActivityCompat.ShouldShowRequestPermissionRationale(Activity,
                global::Android.Manifest.Permission.Camera))
            {
                Activity?.RunOnUiThread(() =>
                {
                    // The Snackbar stays until acted on. Its OK action makes the request through
                    // the activity rather than the fragment, using the same request code.
                    Snackbar.Make(_rootLayout, Resource.String.enable_camera_permission, Snackbar.LengthIndefinite)
                        .SetAction(Resource.String.ok, (a) =>
                        {
                            global::AndroidX.Core.App.ActivityCompat.RequestPermissions(Activity,
                                new string[] { global::Android.Manifest.Permission.Camera },
                                RcLastCameraPermissionCheck);
                        }).Show();
                });
            }
            else
            {
                // With no rationale to show, the permission is asked for straight away through the
                // fragment, so the result comes back to OnRequestPermissionsResult.
                RequestPermissions(new string[] { global::Android.Manifest.Permission.Camera },
                    RcLastCameraPermissionCheck);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            // Results for any other request code fall through to the base class only.
            if (requestCode == RcLastCameraPermissionCheck)
            {
                // Only the camera permission is requested, so exactly one result is expected. On
                // success the scanner is started again.
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    if (requestCode == RcLastCameraPermissionCheck)
                    {
                        StartCardScannerActivity();
                    }
                }
                else
                {
                    // On denial an indefinite Snackbar explains that scanning is unavailable. Its
                    // OK action has no extra work and only dismisses the Snackbar.
                    Snackbar.Make(_rootLayout, Resource.String.unable_to_scan, Snackbar.LengthIndefinite)
                        .SetAction(Resource.String.ok, (View view) =>
                        {
                        }).Show();
                }
            }

            // The base implementation is always called, whatever the request code or outcome.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Calling with false always disables Save. Calling with true enables it only if the
        /// expiry, holder name and profile name all pass. The card number is not checked here and
        /// is handled by its own handler.
        /// </summary>
        void EnableButton(bool enable = true)
        {
            var enableBtn = enable;
            if (enableBtn)
            {
                // Besides deciding the button state, this refreshes _card with the current field
                // values on every call.
                string number = new string(_txtCardNumber.Text?.Where(c => !char.IsWhiteSpace(c)).ToArray());
                _card.CardNumber = number;

                // This gives a separator array of just "/". Parts are trimmed, so "12 /25" yields
                // month 12 and year 25.
                var split = "/".Split(' ');
                var month = string.Empty;
                var year = string.Empty;
                var expiryParts = _txtCardExpiry.Text?.Split(split, StringSplitOptions.RemoveEmptyEntries);
                if (expiryParts != null && expiryParts.Length > 0)
                    month = expiryParts[0].Trim();
                if (expiryParts != null && expiryParts.Length > 1)
                    year = expiryParts[1].Trim();

                // As in ValidationFailedMessage, each trimmed part must be numeric for
                // Convert.ToInt32 to succeed.
                if (!string.IsNullOrWhiteSpace(month))
                    _card.ExpiryMonth = Convert.ToInt32(month);
                if (!string.IsNullOrWhiteSpace(year))
                    _card.ExpiryYear = Convert.ToInt32(year);
                _card.CardholderName = _txtCardHolderName.Text;


                // The checks run in order and the first failure disables Save. Expiry comes before
                // holder name, which comes before profile name.
                if (!ValidationManager.Instance.IsValidExpiry(month, year))
                    enableBtn = false;
                else if (!ValidationManager.Instance.IsValidFullName(_txtCardHolderName.Text))
                    enableBtn = false;
                else if (string.IsNullOrWhiteSpace(_txtCardProfileName.Text)
                    || _txtCardProfileName.Text.Trim().Length <= 0)
                    enableBtn = false;
            }
            // The result is written directly, so a call with true can re-enable a button that
            // SaveCard disabled while a save was running.
            _btnSave.Enabled = enableBtn;
        }

        public void OnBackButtonClick()
        {
            // Closing through here removes the fragment via the fragments manager without invoking
            // _callbackAction, so the caller is not notified through it.
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }
    }
}
