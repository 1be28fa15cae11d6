/*
 * Lets the user pick a payment method from the given payment facilities, shown by label on a
 * NumberPicker, and returns it through a callback. The selection starts at the supplied default.
 * BindPaymentTypes moves it to the first facility when the default is not in the list. Each wheel
 * change then replaces it, and Select passes it on. The title switches to the co-payment wording
 * when isCoPaymentUpdate is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class PaymentSelectionDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        private readonly Action<BookingPaymentMethod> _callbackAction;
        private NumberPicker _npPaymentTypes;
        private Button _selectButton;
        private Button _cancelButton;
        private BookingPaymentMethod _selectedPaymentMethod;
        private readonly BookingPaymentMethod _defaultPaymentMethod;
        private readonly bool _isCoPaymentUpdate;
        /// <summary>
        /// Wheel position N always refers to _paymentTypes[N]; labels are shown in list order.
        /// </summary>
        private readonly IList<BookingPaymentFacility> _paymentTypes;

        public PaymentSelectionDialogFragment(FleetServiceSettings fleetSettings, BookingPaymentMethod defaultPaymentMethod, bool isCoPaymentUpdate, IList<BookingPaymentFacility> paymentTypes, Action<BookingPaymentMethod> callbackAction)
        {
            // The starting selection; it is returned unchanged if the user presses Select without
            // moving the wheel and the default was found in the list.
            _selectedPaymentMethod = defaultPaymentMethod;
            _defaultPaymentMethod = defaultPaymentMethod;
            _paymentTypes = paymentTypes;
            _isCoPaymentUpdate = isCoPaymentUpdate;
            _callbackAction = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PaymentTypePicker, container, false);

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = _isCoPaymentUpdate ? Application.Context.Resources.GetString(Resource.String.select_copayment_type) : Application.Context.Resources.GetString(Resource.String.select_payment_type);

            _npPaymentTypes = view.FindViewById<NumberPicker>(Resource.Id.npPaymentTypes);
            _npPaymentTypes.ValueChanged += (sender, args) =>
            {
                // Only the PaymentFacility is kept, not the label.
                _selectedPaymentMethod = _paymentTypes[args.NewVal].PaymentFacility;
            };

            _selectButton = view.FindViewById<Button>(Resource.Id.btnSelect);
            _selectButton.Click += (sender, args) =>
            {
                // A null callback is skipped, but the dialog still closes.
                _callbackAction?.Invoke(_selectedPaymentMethod);
                Dismiss();
            };

            _cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);
            _cancelButton.Click += (sender, args) =>
            {
                Dismiss();
            };

            BindPaymentTypes();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Back presses and outside taps are blocked, so only Select and Cancel close the
            // dialog.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }

        private void BindPaymentTypes()
        {
            BindNumberPicker(_npPaymentTypes, _paymentTypes.Select(pt => pt.Label).ToArray());
            // Matches by equality of PaymentFacility; when the default is absent, the wheel shows
            // the first entry and the selection follows it.
            var index = _paymentTypes.ToList().FindIndex(pt => pt.PaymentFacility == _selectedPaymentMethod);
            // With an empty list, nothing is bound and the selection stays at the default, so
            // Select returns it.
            if (index < 0 && _paymentTypes.Any())
                _selectedPaymentMethod = _paymentTypes[0].PaymentFacility;
            // When the default is at position 2 of [Cash, Card, Account], the wheel starts on
            // Account.
            _npPaymentTypes.Value = index >= 0 ? index : 0;
        }

        private void BindNumberPicker(NumberPicker np, string[] items)
        {
            if (!items.Any())
                return;

            // The labels are set before MaxValue, so the array always covers the 0..Length-1
            // range.
            np.SetDisplayedValues(items);
            np.MinValue = 0;
            np.MaxValue = items.Length - 1;
            np.WrapSelectorWheel = false;
        }
    }
}
