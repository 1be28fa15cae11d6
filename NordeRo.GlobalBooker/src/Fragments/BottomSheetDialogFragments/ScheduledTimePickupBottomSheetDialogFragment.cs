/*
 * Lets the user choose when a pickup happens, either now or at a scheduled date and time, in a
 * non-cancelable bottom sheet. The schedule is kept in UTC in _scheduledDateTime. The date and
 * time buttons show and edit it in the given time zone and convert picker results back to UTC.
 * Choosing a different day chains into the time picker. The result goes to the callback as a pair:
 * null with NextAvailable for Now or a past time, otherwise the UTC time with BookingDateType.UTC.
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
    public class ScheduledTimePickupBottomSheetDialogFragment : BottomSheetDialogFragment
    {
        #region Private Fields
        private DateTime? _scheduledDateTime;
        #endregion

        #region Private Properties
        private BookingDateType _dateType;
        #endregion

        #region Private Readonly Fields
        private readonly Action<DateTime?, BookingDateType> _callbackAction;
        private readonly TimeZoneInfo _timeZone;
        #endregion

        #region Private Views
        private TextView _btnDateSelection;
        private TextView _btnTimeSelection;
        #endregion

        #region Constructors
        public ScheduledTimePickupBottomSheetDialogFragment(TimeZoneInfo timeZone, DateTime? scheduledDateTime, BookingDateType dateType, Action<DateTime?, BookingDateType> callbackAction)
        {
            _timeZone = timeZone;
            // A null start becomes the current UTC time, so the .Value reads below never see null.
            _scheduledDateTime = scheduledDateTime ?? DateTime.UtcNow;
            _dateType = dateType;
            _callbackAction = callbackAction;
        }
        #endregion

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ScheduledTimePickupBottomSheetFragmentLayout, container, false);

            var btnNow = view.FindViewById<Button>(Resource.Id.btnNow);
            btnNow.Click += (sender, args) =>
            {
                // Now never passes a time; the receiver gets null with NextAvailable.
                _callbackAction?.Invoke(null, BookingDateType.NextAvailable);
                Dismiss();
            };

            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            btnDone.Click += (sender, args) =>
            {
                // A schedule already in the past falls back to NextAvailable instead of being
                // sent, for example 10:00 when Done is tapped at 10:01.
                if (_scheduledDateTime == null || _scheduledDateTime < DateTime.UtcNow)
                    _callbackAction?.Invoke(null, BookingDateType.NextAvailable);
                else
                    _callbackAction?.Invoke(_scheduledDateTime, BookingDateType.UTC);

                Dismiss();
            };

            _btnDateSelection = view.FindViewById<TextView>(Resource.Id.btnDateSelection);
            _btnDateSelection.Text = Utils.Utils.Instance.HomeScreenDate(_timeZone, _scheduledDateTime.Value);
            _btnDateSelection.Click += (sender, args) =>
            {
                var localTime = Utils.Utils.Instance.GetLocalTime(_timeZone, _scheduledDateTime.Value);
                // Milliseconds elapsed from the Unix epoch to the current UTC time, e.g. 60000 one
                // minute after it, passed to the date picker as minDate.
                var minDate = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;

                new DatePickerDialogFragment(localTime, minDate, updatedDate =>
                    {
                        // Only a different calendar day changes the schedule and opens the time
                        // picker; picking the same day does nothing.
                        if (updatedDate.Day != localTime.Day || updatedDate.Month != localTime.Month || updatedDate.Year != localTime.Year)
                        {
                            // Reuses the previous local hour and minute on the new day: local
                            // 09:15 with another day picked gives 09:15 on that day, seconds
                            // zeroed.
                            var localDate = new DateTime(updatedDate.Year, updatedDate.Month, updatedDate.Day, localTime.Hour, localTime.Minute, 0, DateTimeKind.Unspecified);

                            var localUtcDate = Utils.Utils.Instance.GetUtcTime(_timeZone, localDate);

                            // Takes the converted day, hour and minute; near midnight the UTC day
                            // can differ from the local day picked.
                            _scheduledDateTime = new DateTime(localUtcDate.Year, localUtcDate.Month, localUtcDate.Day, localUtcDate.Hour, localUtcDate.Minute, 0, DateTimeKind.Utc);
                            // UI changes go through RunOnUiThread and are skipped when the
                            // fragment has no Activity.
                            Activity?.RunOnUiThread(() =>
                            {
                                _btnDateSelection.Text = Utils.Utils.Instance.HomeScreenDate(_timeZone, _scheduledDateTime.Value);
                            });

                            var localSelecteDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, _scheduledDateTime.Value);
                            var localNowDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, DateTime.UtcNow);

                            // Opened right after a date change, starting from the new local
                            // selection, with the current local time as the second argument.
                            new TimePickerDialogFragment(localSelecteDateTime, localNowDateTime, updatedTime =>
                            {
                                // Replaces the whole schedule, date included, with the picker's
                                // time converted to UTC.
                                _scheduledDateTime = Utils.Utils.Instance.GetUtcTime(_timeZone, updatedTime);

                                Activity?.RunOnUiThread(() =>
                                {
                                    _btnTimeSelection.Text = Utils.Utils.Instance.HomeScreenTime(_timeZone, _scheduledDateTime.Value);
                                });
                            }).Show(ParentFragmentManager, "Time Picker");
                        }
                    })
                    .Show(ParentFragmentManager, "Date Picker");
            };

            _btnTimeSelection = view.FindViewById<TextView>(Resource.Id.btnTimeSelection);
            _btnTimeSelection.Text = Utils.Utils.Instance.HomeScreenTime(_timeZone, _scheduledDateTime.Value);
            _btnTimeSelection.Click += (sender, args) =>
            {
                var localDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, _scheduledDateTime.Value);
                // Holds the current time in the sheet's zone despite its name.
                var localUtcDateTime = Utils.Utils.Instance.GetLocalTime(_timeZone, DateTime.UtcNow);

                new TimePickerDialogFragment(localDateTime, localUtcDateTime, time =>
                    {
                        _scheduledDateTime = Utils.Utils.Instance.GetUtcTime(_timeZone, time);
                        Activity?.RunOnUiThread(() =>
                        {
                            _btnTimeSelection.Text = Utils.Utils.Instance.HomeScreenTime(_timeZone, _scheduledDateTime.Value);
                        });
                    })
                    .Show(ParentFragmentManager, "Time Picker");
            };

            return view;
        }
        /// <summary>
        /// Turns off cancel by back press and by outside touch, so the sheet closes only through
        /// Now or Done, and each of them calls the callback.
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
