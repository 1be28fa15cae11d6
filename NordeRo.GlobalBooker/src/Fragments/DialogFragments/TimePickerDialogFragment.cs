/*
 * Shows a 24-hour time picker for the date held in _localTime and returns the adjusted DateTime on
 * OK. On days up to the minimum's day of the same year, each change is clamped so the time stays
 * at or after _minTime. The date part never changes, and the seconds are always zero.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class TimePickerDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Current result; it keeps the constructor's date while the hour and minute follow the
        /// picker.
        /// </summary>
        private DateTime _localTime;
        private readonly DateTime _minTime;
        private readonly Action<DateTime> _onDoneAction;
        private TimePicker _timePicker;
        private Button _okButton;
        private Button _cancelButton;

        public TimePickerDialogFragment(DateTime localTime, DateTime minTime, Action<DateTime> onDoneAction)
        {
            _localTime = localTime;
            _minTime = minTime;
            _onDoneAction = onDoneAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.TimePickerDialogFragmentLayout, container, false);
            _timePicker = view.FindViewById<TimePicker>(Resource.Id.timePicker);
            _timePicker.SetIs24HourView(true);
            _timePicker.Hour = _localTime.Hour;
            _timePicker.Minute = _localTime.Minute;
            _timePicker.TimeChanged += (sender, args) =>
            {
                // The clamp applies only when _localTime's day of the year is at or before
                // _minTime's in the same year. Later days, and any day in another year, are
                // unrestricted.
                if (_localTime.Year == _minTime.Year && _localTime.DayOfYear <= _minTime.DayOfYear)
                {
                    // An hour earlier than the minimum restores the previous hour and minute; in
                    // the minimum hour, an earlier minute moves up to the minimum minute.
                    if (args.HourOfDay < _minTime.Hour)
                    {
                        _timePicker.Hour = _localTime.Hour;
                        _timePicker.Minute = _localTime.Minute;
                    }
                    else if (args.HourOfDay == _minTime.Hour && args.Minute < _minTime.Minute)
                    {
                        _timePicker.Minute = _minTime.Minute;
                    }
                }

                // Built from the picker's values, not args, so any clamp just applied is included.
                _localTime = new DateTime(_localTime.Year, _localTime.Month, _localTime.Day, _timePicker.Hour, _timePicker.Minute, 0, 0);
            };

            _okButton = view.FindViewById<Button>(Resource.Id.btnOk);
            _okButton.Click += (sender, args) =>
            {
                // Returns the constructor time if the picker was never changed.
                _onDoneAction?.Invoke(_localTime);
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
            // Back presses and outside taps are blocked, so only OK and Cancel close the dialog.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
    }
}
