/*
 * Lets the user pick a date and time for a data field in a non-cancelable bottom sheet and writes
 * the result into the field. The choice is kept in UTC in _selectedDateTime. The date and time
 * buttons convert it to the given time zone for display and for the picker dialogs, then convert
 * picker results back to UTC. Choosing a different day chains straight into the time picker. Done
 * replaces a missing or past choice with the current UTC time, stores the helper's text in
 * FieldContent, runs the callback and dismisses.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Utils;

namespace NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments
{
    public class DataFieldTimePickerBottomSheetDialogFragment : BottomSheetDialogFragment
    {
        #region Private Fields
        /// <summary>
        /// Chosen moment in UTC; the constructor sets it to the current UTC time, which is why
        /// OnCreateView can read .Value without a null check.
        /// </summary>
        private DateTime? _selectedDateTime;
        #endregion

        #region Private Properties
        private BookingDateType _dateType;
        #endregion

        #region Private Readonly Fields
        private readonly Action _callbackAction;
        private readonly TimeZoneInfo _timeZone;
        private readonly DataField _dataField;
        #endregion

        #region Private Views
        private TextView _btnDateSelection;
        private TextView _btnTimeSelection;
        #endregion

        #region Constructors
        public DataFieldTimePickerBottomSheetDialogFragment(TimeZoneInfo timeZone, DataField dataField, Action callbackAction)
        {
            _timeZone = timeZone;
            _dataField = dataField;
            _callbackAction = callbackAction;
            _selectedDateTime = DateTime.UtcNow;
        }
        #endregion

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DataFieldTimePickupBottomSheetFragmentLayout, container, false);

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = _dataField.Description;

            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, args) => Dismiss();

            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            btnDone.Click += (sender, args) =>
            {
                // A choice that fell into the past while the sheet was open is saved as the
                // current time, for example 10:00 picked at 09:58 with Done tapped at 10:01.
                if (_selectedDateTime == null || _selectedDateTime < DateTime.UtcNow)
                    _selectedDateTime = DateTime.UtcNow;

                var dateTime = Utils.Utils.Instance.FriendlyLocalRequestedDateTime(_timeZone, _selectedDateTime.Value);
                _dataField.FieldContent = dateTime;

                // Runs after FieldContent is set, so the callback sees the new text; the callback
                // may be null.
                _callbackAction?.Invoke();
                Dismiss();
            };

            _btnDateSelection = view.FindViewById<TextView>(Resource.Id.btnDateSelection);
            _btnDateSelection.Text = Utils.Utils.Instance.HomeScreenDate(_timeZone, _selectedDateTime.Value);
            _btnDateSelection.Click += (sender, args) =>
            {
                var localTime = Utils.Utils.Instance.GetLocalTime(_timeZone, _selectedDateTime.Value);

                // Passes null where the scheduled pickup sheet passes its minDate value in
                // milliseconds.
                new DatePickerDialogFragment(localTime, null, updatedDate =>
                    {
                        // Only a different calendar day changes the selection; picking the same
                        // day again does nothing and opens no time picker.
                        if (updatedDate.Day != localTime.Day || updatedDate.Month != localTime.Month || updatedDate.Year != localTime.Year)
                        {
                            // Keeps the previous local hour and minute and drops seconds: local
                            // 14:30 on 4 March with 6 March picked gives 6 March 14:30, kind
                            // Unspecified.
                            var localDate = new DateTime(updatedDate.Year, updatedDate.Month, updatedDate.Day, localTime.Hour, localTime.Minute, 0, DateTimeKind.Unspecified);

                            var localUtcDate = Utils.Utils.Instance.GetUtcTime(_timeZone, localDate);

                            // The day, hour and minute are all taken from the converted value. Near
                            // midnight the converted UTC day can differ from the local day picked,
                            // for example one day earlier in a zone ahead of UTC.
                            _selectedDateTime = new DateTime(localUtcDate.Year, localUtcDate.Month, localUtcDate.Day, localUtcDate.Hour, localUtcDate.Minute, 0, DateTimeKind.Utc);
                            // Label updates are posted to the UI thread; if the fragment has no
                            // Activity the label is left unchanged.
                            Activity?.RunOnUiThread(() =>
                            {
                                _btnDateSelection.Text = Utils.Utils.Instance.HomeScreenDate(_timeZone, _selectedDateTime.Value);
                            });

                            var localSelecteDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, _selectedDateTime.Value);
                            var localNowDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, DateTime.UtcNow);

                            // The time picker opens right after a date change, starting from the
                            // new local selection and receiving the current local time as its
                            // second argument.
                            new TimePickerDialogFragment(localSelecteDateTime, localNowDateTime, updatedTime =>
                            {
                                // The picker result replaces the whole selection, date included,
                                // after conversion back to UTC.
                                _selectedDateTime = Utils.Utils.Instance.GetUtcTime(_timeZone, updatedTime);

                                Activity?.RunOnUiThread(() =>
                                {
                                    _btnTimeSelection.Text = Utils.Utils.Instance.HomeScreenTime(_timeZone, _selectedDateTime.Value);
                                });
                            }).Show(ParentFragmentManager, "Time Picker");
                        }
                    })
                    .Show(ParentFragmentManager, "Date Picker");
            };

            // The date handler uses this field only on click, after OnCreateView has assigned it.
            _btnTimeSelection = view.FindViewById<TextView>(Resource.Id.btnTimeSelection);
            _btnTimeSelection.Text = Utils.Utils.Instance.HomeScreenTime(_timeZone, _selectedDateTime.Value);
            _btnTimeSelection.Click += (sender, args) =>
            {
                var localDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, _selectedDateTime.Value);
                // Despite its name this is the current time in the sheet's zone, passed the same
                // way as localNowDateTime above.
                var localUtcDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, DateTime.UtcNow);

                new TimePickerDialogFragment(localDateTime, localUtcDateTime, time =>
                    {
                        _selectedDateTime = Utils.Utils.Instance.GetUtcTime(_timeZone, time);
                        Activity?.RunOnUiThread(() =>
                        {
                            _btnTimeSelection.Text = Utils.Utils.Instance.HomeScreenTime(_timeZone, _selectedDateTime.Value);
                        });
                    })
                    .Show(ParentFragmentManager, "Time Picker");
            };

            return view;
        }
        /// <summary>
        /// Both the fragment and its dialog are made non-cancelable, so back presses and taps
        /// outside do not close the sheet; only Cancel and Done dismiss it.
        /// </summary>
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
        #endregion
    }
}
