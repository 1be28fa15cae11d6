// Stand-in for Android.Widget.DatePicker (Mono.Android): keeps a date (months 0-11, as Android
// counts them) within MinDate/MaxDate; UpdateDate tells the listener when the date changes.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public partial class DatePicker : FrameLayout
    {
        System.DateTime _date = System.DateTime.Today;
        IOnDateChangedListener _listener;
        long _minDate = long.MinValue, _maxDate = long.MaxValue;

        public DatePicker(Context context) : base(context)
        {
        }

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected DatePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int Year => _date.Year;
        public int Month => _date.Month - 1;
        public int DayOfMonth => _date.Day;

        /// <summary>The date with 1-based months (Xamarin's helper over UpdateDate).</summary>
        public System.DateTime DateTime
        {
            get => _date;
            set => UpdateDate(value.Year, value.Month - 1, value.Day);
        }

        /// <summary>Milliseconds since 1970 (UTC); the date moves up to it when earlier.</summary>
        public long MinDate
        {
            get => _minDate;
            set
            {
                _minDate = value;
                _date = Clamp(_date);
            }
        }

        public long MaxDate
        {
            get => _maxDate;
            set
            {
                _maxDate = value;
                _date = Clamp(_date);
            }
        }

        /// <summary>Sets the date without telling the listener, then keeps the listener.</summary>
        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            _date = Clamp(Lenient(year, monthOfYear, dayOfMonth));
            _listener = onDateChangedListener;
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            var date = Clamp(Lenient(year, month, dayOfMonth));
            if (date == _date) return;
            _date = date;
            _listener?.OnDateChanged(this, Year, Month, DayOfMonth);
        }

        // Out-of-range months and days roll over into the next ones, as a lenient calendar does.
        static System.DateTime Lenient(int year, int month, int day) => new System.DateTime(year, 1, 1).AddMonths(month).AddDays(day - 1);

        System.DateTime Clamp(System.DateTime date)
        {
            if (_minDate != long.MinValue && date < Local(_minDate)) return Local(_minDate);
            if (_maxDate != long.MaxValue && date > Local(_maxDate)) return Local(_maxDate);
            return date;
        }

        static System.DateTime Local(long millis) => DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime.Date;

        public partial interface IOnDateChangedListener
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }
}
