/*
 * Address form for card verification. The constructor works on a Clone of the address it is given,
 * or on a new empty one. OnCreateView binds eight EditTexts through BindField. Each field
 * re-checks, on every change, whether the address is complete (ReadAddress, then
 * ISAVSDetailsComplete) and enables Save to match. Save hides the keyboard and passes the trimmed
 * address to the callback; back passes null instead. All eight fields must be bound before
 * ReadAddress runs, because it reads each of them.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The card holder's address for the gateway's address verification (AVS). Save hands the
    /// address to the caller once it is complete; back hands null. The caller removes the fragment.
    /// </summary>
    public class CreditCardAVSFragment : Fragment, IBackButton
    {
        private readonly AVSAddressDetails _addressDetails;
        private readonly Action<AVSAddressDetails, CreditCardAVSFragment> _callbackAction;
        private EditText _txtUnitNumber, _txtNumber, _txtStreetName, _txtAddressLine2, _txtSuburb, _txtState, _txtPostCode, _txtCountry;
        private Button _btnSave;

        public CreditCardAVSFragment(AVSAddressDetails addressDetails, Action<AVSAddressDetails, CreditCardAVSFragment> callbackAction)
        {
            // A null address, or a Clone that is not an AVSAddressDetails, falls back to a new
            // empty address.
            _addressDetails = addressDetails?.Clone() as AVSAddressDetails ?? new AVSAddressDetails();
            _callbackAction = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.CreditCardAVSFragment, null);

            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) => OnBackButtonClick();

            // BindField sets each field's text before attaching its handler, so prefilling does
            // not trigger the completeness check.
            _txtUnitNumber = BindField(view, Resource.Id.txtUnitNumber, _addressDetails.Unit);
            _txtNumber = BindField(view, Resource.Id.txtNumber, _addressDetails.Number);
            _txtStreetName = BindField(view, Resource.Id.txtStreetName, _addressDetails.Street);
            _txtAddressLine2 = BindField(view, Resource.Id.txtAddressLine2, _addressDetails.AddressLine2);
            _txtSuburb = BindField(view, Resource.Id.txtSuburb, _addressDetails.Suburb);
            _txtState = BindField(view, Resource.Id.txtState, _addressDetails.State);
            _txtPostCode = BindField(view, Resource.Id.txtPostCode, _addressDetails.PostCode);
            _txtCountry = BindField(view, Resource.Id.txtCountry, _addressDetails.Country);

            _btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            _btnSave.Click += (sender, args) =>
            {
                HideKeyboard();
                // The callback gets the Clone returned by ReadAddress, not _addressDetails itself.
                _callbackAction?.Invoke(ReadAddress(), this);
            };
            // Sets Save's initial state from the prefilled values, e.g. disabled when an empty
            // address was given.
            _btnSave.Enabled = ReadAddress().ISAVSDetailsComplete();

            return view;
        }

        public void OnBackButtonClick()
        {
            HideKeyboard();
            // Null tells the caller the form was left without saving.
            _callbackAction?.Invoke(null, this);
        }

        private EditText BindField(View view, int id, string value)
        {
            var field = view.FindViewById<EditText>(id);
            // A null value is shown as an empty field.
            field.Text = value ?? string.Empty;
            field.TextChanged += (sender, args) =>
            {
                // _btnSave is found only after all eight fields are bound, so this check also
                // keeps ReadAddress from reading a field not yet assigned.
                if (_btnSave != null)
                    _btnSave.Enabled = ReadAddress().ISAVSDetailsComplete();
            };
            return field;
        }

        /// <summary>
        /// Writes the trimmed text of every field into _addressDetails on each call, including each
        /// keystroke, so it mirrors the form. For example, " 12 " is stored as "12", and null text
        /// stays null.
        /// </summary>
        private AVSAddressDetails ReadAddress()
        {
            _addressDetails.Unit = _txtUnitNumber.Text?.Trim();
            _addressDetails.Number = _txtNumber.Text?.Trim();
            _addressDetails.Street = _txtStreetName.Text?.Trim();
            _addressDetails.AddressLine2 = _txtAddressLine2.Text?.Trim();
            _addressDetails.Suburb = _txtSuburb.Text?.Trim();
            _addressDetails.State = _txtState.Text?.Trim();
            _addressDetails.PostCode = _txtPostCode.Text?.Trim();
            _addressDetails.Country = _txtCountry.Text?.Trim();
            return _addressDetails.Clone() as AVSAddressDetails;
        }

        private void HideKeyboard()
        {
            // Same steps as in ContactsFragment: it does nothing when detached, and clears focus
            // before hiding the keyboard.
            var inputManager = (InputMethodManager)Activity?.GetSystemService(Context.InputMethodService);
            Activity?.CurrentFocus?.ClearFocus();
            inputManager?.HideSoftInputFromWindow(View?.RootView?.WindowToken, HideSoftInputFlags.None);
        }
    }
}
