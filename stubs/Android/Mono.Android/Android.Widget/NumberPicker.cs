// Stand-in for Android.Widget.NumberPicker (Mono.Android): keeps its range, value and labels;
// setting Value from code raises nothing, SetValueByUser stands in for the user's scroll.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public partial class NumberPicker : LinearLayout
    {
        int _min, _max, _value;

        public NumberPicker(Context context) : base(context)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected NumberPicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public int MinValue
        {
            get => _min;
            set
            {
                // Android throws IllegalArgumentException with this message; this stub throws
                // ArgumentException, and MaxValue does the same.
                if (value < 0) throw new ArgumentException("minValue must be >= 0");
                _min = value;
                if (_min > _max) _max = _min;
                _value = Math.Max(_value, _min);
            }
        }

        public int MaxValue
        {
            get => _max;
            set
            {
                if (value < 0) throw new ArgumentException("maxValue must be >= 0");
                _max = value;
                if (_max < _min) _min = _max;
                _value = Math.Min(_value, _max);
            }
        }

        public int Value
        {
            get => _value;
            set => _value = WrapSelectorWheel && _max > _min ? Wrap(value) : Math.Min(Math.Max(value, _min), _max);
        }

        public bool WrapSelectorWheel { get; set; } = true;

        /// <summary>The labels shown for MinValue…MaxValue (null shows the numbers).</summary>
        public string[] DisplayedValues { get; private set; }

        public void SetDisplayedValues(string[] displayedValues) => DisplayedValues = displayedValues;

        /// <summary>The label the wheel shows for its value.</summary>
        public string DisplayedValue => DisplayedValues != null && _value - _min < DisplayedValues.Length ? DisplayedValues[_value - _min] : _value.ToString();

        /// <summary>Scrolls the wheel to a value as the user does: raises ValueChanged when it changes.</summary>
        public void SetValueByUser(int value)
        {
            int old = _value;
            Value = value;
            if (old != _value) ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, _value));
        }

        int Wrap(int value)
        {
            int range = _max - _min + 1;
            return ((value - _min) % range + range) % range + _min;
        }

        public partial class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            public NumberPicker Picker { get; private set; }
            public int OldVal { get; private set; }
            public int NewVal { get; private set; }
        }
    }
}
