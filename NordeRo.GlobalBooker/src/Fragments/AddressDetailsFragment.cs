/*
 * Builds an Android screen where the user edits a booking location's street number, building name
 * and, for pickups only, a free-form remark. The screen also shows the stored address with the
 * first line enlarged. The constructor works on a clone of the given location. Focus changes on
 * the inputs set two flags, and UpdateAddressDetails reads those flags to highlight the stored
 * number or building name inside the shown address. On save, UpdateAddress writes the trimmed
 * inputs back into the clone and keeps FullTextAddress in step with the number. The clone is then
 * handed to the callback together with this fragment.
 */
using System;
using System.Text;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Object = Java.Lang.Object;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    public class AddressDetailsFragment : Fragment, IBackButton
    {
        /// <summary>
        /// Holds a clone, so edits stay off the caller's object until the save callback receives
        /// it.
        /// </summary>
        private readonly BookingLocation _location;
        private readonly LocationType _locationType;
        /// <summary>
        /// Copy of the remark the screen opened with; saving compares the remarks text with its
        /// Name to see whether the user typed a new remark.
        /// </summary>
        private NameIdentifierPair _locationRemark;
        private readonly Action<BookingLocation, AddressDetailsFragment> _callbackAction;

        private EditText _txtNumber;
        private EditText _txtBuildingName;
        private TextView _lblAddress;

        /// <summary>
        /// These two flags pick what UpdateAddressDetails highlights: the number, the building
        /// name, or nothing when both are false. At most one is set at a time.
        /// </summary>
        private bool _numberFocused;
        private bool _placeFocused;
        
        #region constructors

        public AddressDetailsFragment(BookingLocation location, LocationType locationType,
            Action<BookingLocation, AddressDetailsFragment> callbackAction)
        {
            // The 'as' cast gives null when location is null or Clone returns another type. Later
            // code guards most reads with '?.', but UpdateAddress dereferences _location directly.
            _location = location?.Clone() as BookingLocation;
            _locationType = locationType;
            _callbackAction = callbackAction;
        }

        #endregion

        #region public methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Used at the end of this method to force the soft keyboard open when a field starts
            // out filled.
            var inputMethodManager = (InputMethodManager) Activity.GetSystemService(Android.Content.Context.InputMethodService);

            var view = inflater.Inflate(Resource.Layout.AddressDetailsFragment, null);
            var rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity) Activity).SetSupportActionBar(toolbar);
            var supportActionBar = ((AppCompatActivity) Activity).SupportActionBar;
            supportActionBar.SetDisplayHomeAsUpEnabled(true);
            // The toolbar's up arrow behaves the same as the back button.
            toolbar.NavigationClick += (sender, args) =>
            {
                OnBackButtonClick();
            };

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = Resources.GetString(_locationType == LocationType.Pickup ? Resource.String.pickup_address : Resource.String.destination_address);

            var btnSave = view.FindViewById<Button>(Resource.Id.btnSave);

            _txtNumber = view.FindViewById<EditText>(Resource.Id.txtNumber);
            // Each field records only the gain of focus, so the highlight follows the field most
            // recently entered.
            _txtNumber.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    _numberFocused = true;
                    _placeFocused = false;
                    UpdateAddressDetails();
                }
            };

            _txtBuildingName = view.FindViewById<EditText>(Resource.Id.txtBuildingName);
            _txtBuildingName.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    _numberFocused = false;
                    _placeFocused = true;
                    UpdateAddressDetails();
                }
            };

            _lblAddress = view.FindViewById<TextView>(Resource.Id.lblAddress);
            if (!string.IsNullOrWhiteSpace(_location?.Address?.Number))
                _txtNumber.Text = _location.Address.Number;
            if (!string.IsNullOrWhiteSpace(_location?.Address?.Place))
                _txtBuildingName.Text = _location.Address.Place;
            var txtRemarkSeparatorView = view.FindViewById<View>(Resource.Id.remarksSeparator);
            // Remarks are offered only for pickups. Even then they are hidden when the chosen
            // defaults set AllowFreeFormRemarks to false; null defaults, or a null flag, leave
            // them shown.
            var showRemarks = _locationType == LocationType.Pickup;
            if (showRemarks)
            {
                // Home defaults apply when the pickup's coordinates count as the home location,
                // roaming defaults otherwise.
                var customerBookingDefaults =
                    GlobalBookerModel.Instance.IsHomeLocation(_location?.Address?.GEOLocation)
                        ? GlobalBookerModel.Instance.HomeBookingDefaults
                        : GlobalBookerModel.Instance.RoamingBookingDefaults;

                if (customerBookingDefaults?.AllowFreeFormRemarks == false)
                    showRemarks = false;
            }

            var txtRemarks = view.FindViewById<EditText>(Resource.Id.txtRemarks);
            // A tap can land in the remarks box while it already has focus, so clearing the
            // highlight on click as well as on focus gain keeps the label in step.
            txtRemarks.Click += (sender, args) =>
            {
                _numberFocused = false;
                _placeFocused = false;
                UpdateAddressDetails();
            };
            txtRemarks.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    _numberFocused = false;
                    _placeFocused = false;
                    UpdateAddressDetails();
                }
            };

            if (!showRemarks)
            {
                txtRemarkSeparatorView.Visibility = ViewStates.Gone;
                txtRemarks.Visibility = ViewStates.Gone;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(_location?.Remark?.Name))
                {
                    // The remark is copied only when it has a non-blank name, so _locationRemark
                    // stays null otherwise and any typed remark then counts as new.
                    _locationRemark = _location?.Remark?.Clone() as NameIdentifierPair;
                    txtRemarks.Text = _location?.Remark?.Name;
                }
            }

            // The keyboard is hidden and the address fields written before the callback runs, so
            // the caller gets the finished location. A blank or unchanged remark leaves the
            // location's existing Remark in place. A new one gets an empty Identifier.
            btnSave.Click += (sender, args) =>
            {
                HideKeyboard();
                UpdateAddress();

                if (!string.IsNullOrWhiteSpace(txtRemarks.Text) &&
                    string.CompareOrdinal(txtRemarks.Text, _locationRemark?.Name) != 0)
                    _location.Remark = new NameIdentifierPair {Name = txtRemarks.Text, Identifier = ""};

                _callbackAction?.Invoke(_location, this);
            };

            // Giving focus to a prefilled field fires its focus handler, which redraws the label.
            // When neither field is filled, no focus event comes, so the label is drawn directly.
            if (!string.IsNullOrWhiteSpace(_txtNumber.Text))
            {
                _txtNumber.RequestFocus();
                inputMethodManager?.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            }
            else if (!string.IsNullOrWhiteSpace(_txtBuildingName.Text))
            {
                _txtBuildingName.RequestFocus();
                inputMethodManager?.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            }
            else
                UpdateAddressDetails();
            
            return view;
        }

        /// <summary>
        /// Redraws the address label from the stored location values, not from the text now in the
        /// inputs. Changes appear here only after UpdateAddress has run.
        /// </summary>
        public void UpdateAddressDetails()
        {
            var sb = new StringBuilder();
            SpannableStringBuilder spannable = null;
            int idx;

            // When either address line is blank, the lines are joined without a newline and
            // nothing is enlarged. When both are present they go on separate lines, and the first
            // line is shown 1.2 times larger.
            if (string.IsNullOrWhiteSpace(_location?.Address?.AddressLine1) ||
                string.IsNullOrWhiteSpace(_location?.Address?.AddressLine2))
            {
                sb.Append(_location?.Address?.AddressLine1 +
                          _location?.Address?.AddressLine2);
                spannable = new SpannableStringBuilder(sb.ToString());
            }
            else
            {
                sb.Append(_location?.Address?.AddressLine1 + "\n" +
                          _location?.Address?.AddressLine2);

                idx = sb.ToString().IndexOf(_location?.Address?.AddressLine1, StringComparison.OrdinalIgnoreCase);

                spannable = new SpannableStringBuilder(sb.ToString());
                // AddressLine1 sits at the start of the text, so the enlarged span runs from 0 to
                // its length.
                spannable.SetSpan(new RelativeSizeSpan(1.2f), 0, _location.Address.AddressLine1.Length,
                    SpanTypes.ExclusiveExclusive);
            }

            // The highlight is found by a case-insensitive search for the value in the shown text.
            // Example: lines "12 High Street" and "Leeds" with Number "12" give idx 0, so
            // characters 0 to 2 get the selected colours.
            if (_placeFocused)
            {
                if (!string.IsNullOrWhiteSpace(_location?.Address?.Place))
                {
                    idx = sb.ToString().IndexOf(_location?.Address?.Place, StringComparison.OrdinalIgnoreCase);
                    var length = _location?.Address?.Place?.Length;
                    var colorBackground = Color.ParseColor(Resources.GetString(Resource.String.addressDetailsSelectedBackgroundTextColor));
                    var colorFore = Color.ParseColor(Resources.GetString(Resource.String.addressDetailsSelectedForeTextColor));
                    // This parses as (idx + length) ?? 0, so the end falls back to 0 only when
                    // length is null.
                    spannable.SetSpan(new ForegroundColorSpan(colorFore), idx, idx + length ?? 0,
                        SpanTypes.ExclusiveExclusive);
                    spannable.SetSpan(new BackgroundColorSpan(colorBackground), idx, idx + length ?? 0,
                        SpanTypes.ExclusiveExclusive);
                }
            }
            else if (_numberFocused)
            {
                if (!string.IsNullOrWhiteSpace(_location?.Address?.Number))
                {
                    idx = sb.ToString().IndexOf(_location?.Address?.Number, StringComparison.OrdinalIgnoreCase);
                    var length = _location?.Address?.Number?.Length;
                    var colorBackground = Color.ParseColor(Resources.GetString(Resource.String.addressDetailsSelectedBackgroundTextColor));
                    var colorFore = Color.ParseColor(Resources.GetString(Resource.String.addressDetailsSelectedForeTextColor));
                    // Number's highlight is applied only when the number occurs in the shown text.
                    if (idx >= 0)
                    {
                        spannable.SetSpan(new ForegroundColorSpan(colorFore), idx, idx + length ?? 0,
                            SpanTypes.ExclusiveExclusive);
                        spannable.SetSpan(new BackgroundColorSpan(colorBackground), idx, idx + length ?? 0,
                            SpanTypes.ExclusiveExclusive);
                    }
                }
            }

            // Passing BufferType.Spannable keeps the size and colour spans when the label shows
            // the text.
            _lblAddress.SetText(spannable, TextView.BufferType.Spannable);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Copies the trimmed inputs into the cloned address and keeps FullTextAddress consistent
        /// with the number change. Number is overwritten last, so the branches above still see the
        /// old value.
        /// </summary>
        private void UpdateAddress()
        {
            var building = _txtBuildingName.Text.Trim();
            var number = _txtNumber.Text.Trim();

            _location.Address.Place = building;
            // With a new number and an old one present in FullTextAddress, the old one is swapped
            // for the new: "5 Main St" with 5 changed to 7 gives "7 Main St". With no old number,
            // the new one is put in front: "Main St" with 7 gives "7 Main St".
            if (number.Length > 0)
            {
                if (!string.IsNullOrWhiteSpace(_location?.Address?.Number))
                {
                    if (_location?.Address?.FullTextAddress?.Contains(_location?.Address?.Number) == true)
                    {
                        var addr = _location.Address.FullTextAddress.Replace(_location?.Address?.Number, number);
                        _location.Address.FullTextAddress = addr;
                    }
                }
                else
                    _location.Address.FullTextAddress = $"{number} {_location.Address.FullTextAddress}";
            }
            else
            {
                // Clearing the number removes the old value from FullTextAddress when it appears
                // there.
                if (!string.IsNullOrWhiteSpace(_location?.Address?.Number))
                {
                    if (_location?.Address?.FullTextAddress?.Contains(_location?.Address?.Number) == true)
                    {
                        var addr = _location.Address.FullTextAddress.Replace(_location?.Address?.Number, "");
                        _location.Address.FullTextAddress = addr;
                    }
                }
            }

            _location.Address.Number = number;
        }
        
        /// <summary>
        /// Clears the current focus and hides the soft keyboard using this fragment's root window
        /// token.
        /// </summary>
        private void HideKeyboard()
        {
            InputMethodManager imm = (InputMethodManager) Activity.GetSystemService(Android.Content.Context.InputMethodService);
            Activity?.CurrentFocus?.ClearFocus();
            imm.HideSoftInputFromWindow(View.RootView.WindowToken, HideSoftInputFlags.None);
        }
        
        /// <summary>
        /// Back handling from the IBackButton contract. It hides the keyboard and removes this
        /// fragment through FragmentsManager without calling the save callback, so edits are
        /// dropped.
        /// </summary>
        public void OnBackButtonClick()
        {
            HideKeyboard();
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }

        #endregion
    }
}
