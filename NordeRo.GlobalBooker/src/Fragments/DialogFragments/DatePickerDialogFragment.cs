/*
 * Shows a date picker dialog and, on OK, hands the chosen date to a callback as a DateTime at
 * midnight. The dialog receives date changes as the picker's listener and keeps the latest in
 * _selectedDate. Cancel, back and outside taps return nothing.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class DatePickerDialogFragment : AndroidX.Fragment.App.DialogFragment, DatePicker.IOnDateChangedListener
    {
        private DateTime _selectedDate;
        /// <summary>
        /// Lower bound passed straight to DatePicker.MinDate, which takes milliseconds since the
        /// Unix epoch; null leaves the picker unbounded.
        /// </summary>
        private readonly long? _minDate;
        private readonly Action<DateTime> _onDoneAction;
        private DatePicker _datePicker;
        private Button _okButton;
        private Button _cancelButton;

        public DatePickerDialogFragment(DateTime selectedDate, long? minDate, Action<DateTime> onDoneAction)
        {
            _selectedDate = selectedDate;
            _minDate = minDate;
            _onDoneAction = onDoneAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DatePickerDialogFragmentLayout, container, false);
            _datePicker = view.FindViewById<DatePicker>(Resource.Id.datePicker);
            _datePicker.Init(_selectedDate.Year, _selectedDate.Month, _selectedDate.Day, this);

            if (_minDate != null)
                _datePicker.MinDate = _minDate.Value;

            _datePicker.DateTime = _selectedDate;
            _okButton = view.FindViewById<Button>(Resource.Id.btnOk);
            _okButton.Click += (sender, args) =>
            {
                // Returns the constructor date if the user never changed the picker.
                _onDoneAction?.Invoke(_selectedDate);
                Dismiss();
            };

            _cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);
            _cancelButton.Click += (sender, args) =>
            {
                Dismiss();
            };

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Only OK and Cancel can close the dialog.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android months are zero-based, so picker month 0 becomes January (1). The time part
            // is always 00:00:00.
            _selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth, 0, 0, 0, 0);
        }
    }
}
