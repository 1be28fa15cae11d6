// Stand-in for Android.Widget.TimePicker (Mono.Android): keeps an hour and minute; changing either
// raises TimeChanged, as Android does.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public partial class TimePicker : FrameLayout
    {
        int _hour = System.DateTime.Now.Hour, _minute = System.DateTime.Now.Minute;

        public TimePicker(Context context) : base(context)
        {
        }

        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected TimePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        /// <summary>
        /// Starts false here, while Android starts from the device's 24-hour setting.
        /// </summary>
        public bool Is24HourView { get; private set; }

        public void SetIs24HourView(bool is24HourView) => Is24HourView = is24HourView;

        public int Hour
        {
            get => _hour;
            set
            {
                if (value == _hour) return;
                _hour = value;
                TimeChanged?.Invoke(this, new TimeChangedEventArgs(_hour, _minute));
            }
        }

        public int Minute
        {
            get => _minute;
            set
            {
                if (value == _minute) return;
                _minute = value;
                TimeChanged?.Invoke(this, new TimeChangedEventArgs(_hour, _minute));
            }
        }

        public partial class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; private set; }
            public int Minute { get; private set; }
        }
    }
}
