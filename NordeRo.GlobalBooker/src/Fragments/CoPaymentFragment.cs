/*
 * Collects how a co-payment will be made for one account. OnCreateView sets up the toolbar, title,
 * method label and Done button, then calls UpdateUI. Tapping the label opens a selection dialog;
 * its callback stores the choice in CoPaymentMethod and calls UpdateUI again, which relabels the
 * screen and enables Done once a method is set. Done passes the account and this fragment to the
 * callback, while back removes the fragment through FragmentsManager.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// An externally verified account that requires a co-payment: the rider picks how the
    /// co-payment is made (cash, card or other). Done hands the account and this screen, whose
    /// CoPaymentMethod holds the choice, to the callback; Back closes it without a callback.
    /// </summary>
    public class CoPaymentFragment : Fragment, IBackButton
    {
        private readonly AccountDetails _accountDetails;
        private readonly Action<AccountDetails, CoPaymentFragment> _onDone;
        private TextView _lblCoPaymentMethod;
        private Button _btnDone;

        /// <summary>
        /// Starts at None, so Done stays disabled until the dialog's callback stores a choice; the
        /// Done callback reads the choice from the fragment passed to it.
        /// </summary>
        public BookingPaymentMethod CoPaymentMethod { get; private set; } = BookingPaymentMethod.None;

        public CoPaymentFragment(AccountDetails accountDetails, bool bookLater, bool isLiveBookingUpdate, bool isDefaultsUpdate, Action<AccountDetails, CoPaymentFragment> onDone)
        {
            _accountDetails = accountDetails;
            _onDone = onDone;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.CoPaymentFragment, null);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar?.SetDisplayHomeAsUpEnabled(true);
            // The navigation handler is wired only when the layout has a toolbar.
            if (toolbar != null)
                toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };

            // With no account details the title text is set to null.
            view.FindViewById<TextView>(Resource.Id.lblTitle).Text = _accountDetails?.AccountNumber;

            _lblCoPaymentMethod = view.FindViewById<TextView>(Resource.Id.lblCoPaymentMethod);
            _lblCoPaymentMethod.Click += (sender, args) => SelectCoPaymentMethod();

            _btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            // Passing this fragment lets the caller read CoPaymentMethod and remove the screen
            // itself.
            _btnDone.Click += (sender, args) => _onDone?.Invoke(_accountDetails, this);

            // Must run after both _lblCoPaymentMethod and _btnDone are found, since UpdateUI
            // writes to both.
            UpdateUI();

            return view;
        }

        private void SelectCoPaymentMethod()
        {
            var paymentTypes = new List<BookingPaymentFacility>
            {
                new BookingPaymentFacility { PaymentFacility = BookingPaymentMethod.Cash, Label = Resources.GetString(Resource.String.cash) },
                new BookingPaymentFacility { PaymentFacility = BookingPaymentMethod.Card, Label = Resources.GetString(Resource.String.card) },
                new BookingPaymentFacility { PaymentFacility = BookingPaymentMethod.Other, Label = Resources.GetString(Resource.String.other) }
            };

            // The dialog preselects Cash when nothing is chosen yet, so on the first open Cash is
            // highlighted while CoPaymentMethod stays None until the callback fires.
            new PaymentSelectionDialogFragment(null, CoPaymentMethod == BookingPaymentMethod.None ? BookingPaymentMethod.Cash : CoPaymentMethod, true, paymentTypes, method =>
            {
                CoPaymentMethod = method;
                // Refreshes the label and Done's enabled state for the new choice.
                UpdateUI();
            }).Show(ParentFragmentManager, "Select Co-Payment Type");
        }

        private void UpdateUI()
        {
            string method;
            switch (CoPaymentMethod)
            {
                case BookingPaymentMethod.Cash: method = Resources.GetString(Resource.String.cash); break;
                case BookingPaymentMethod.Card: method = Resources.GetString(Resource.String.card); break;
                case BookingPaymentMethod.Other: method = Resources.GetString(Resource.String.other); break;
                // Covers None and any other value, prompting the user to pick a type.
                default: method = Resources.GetString(Resource.String.select_copayment_type); break;
            }

            _lblCoPaymentMethod.Text = method;
            // Done is enabled only for Cash, Card or Other.
            _btnDone.Enabled = CoPaymentMethod != BookingPaymentMethod.None;
        }

        public void OnBackButtonClick()
        {
            // Closes the screen without calling _onDone, so the caller sees no choice.
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }
    }
}
