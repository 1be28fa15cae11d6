// Stand-in for Android.Widget.RadioGroup (Mono.Android): a vertical linear layout in which at most
// one radio button is checked; raises CheckedChange with the checked id.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class RadioGroup : LinearLayout
    {
        bool _updating;

        public RadioGroup(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs?.GetAttributeValue(AndroidNamespace, "orientation") != "horizontal") Orientation = Orientation.Vertical;
        }

        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId { get; private set; } = NoId;

        /// <summary>Checks the radio button with this id (-1 clears the group).</summary>
        public void Check(int id)
        {
            if (id != NoId && id == CheckedRadioButtonId) return;
            if (id == NoId)
            {
                ClearCheck();
                return;
            }
            (FindViewById(id) as RadioButton)?.Toggle();
            if (CheckedRadioButtonId != id) SetChecked(id);
        }

        public void ClearCheck()
        {
            if (CheckedRadioButtonId != NoId && FindViewById(CheckedRadioButtonId) is RadioButton button)
            {
                _updating = true;
                button.Checked = false;
                _updating = false;
            }
            SetChecked(NoId);
        }

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            if (child is RadioButton button && button.Checked) ChildCheckedChanged(button, true);
        }

        internal void ChildCheckedChanged(RadioButton button, bool isChecked)
        {
            if (_updating || !isChecked) return;
            if (CheckedRadioButtonId != NoId && CheckedRadioButtonId != button.Id && FindViewById(CheckedRadioButtonId) is RadioButton old)
            {
                _updating = true;
                old.Checked = false;
                _updating = false;
            }
            SetChecked(button.Id);
        }

        void SetChecked(int id)
        {
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; private set; }
        }
    }
}
