/*
 * RadioGroup used as a segmented bar. After inflation it gives each child a left or right segment
 * background and listens to its touches. When a finger lifts from a button other than the checked
 * one, it raises OnCheckedChanged with that button's id.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace NordeRo.GlobalBooker.CustomControl
{
	public sealed partial class ScopeBarRadioGroup : RadioGroup, View.IOnTouchListener
	{
    /// <summary>
    /// Carries the id of the newly touched button, and is raised only from OnTouch.
    /// </summary>
    public event EventHandler<int> OnCheckedChanged;


    /// <summary>
    /// Only this constructor forces horizontal orientation; the XML constructor takes it from
    /// attributes.
    /// </summary>
    public ScopeBarRadioGroup(Context context) : base(context)
		{
			this.Orientation = Orientation.Horizontal;
		}

		public ScopeBarRadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		/// <summary>
		/// Runs once the XML children exist, so only buttons present at inflation get backgrounds
		/// and the touch listener.
		/// </summary>
		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();
			UpdateBackGround();
		}

		/// <summary>
		/// Gives the first button the left segment and the others the right one, and routes their
		/// touches to OnTouch.
		/// </summary>
		void UpdateBackGround()
		{
			for (int i = 0; i < ChildCount; i++)
			{
				View child = GetChildAt(i);
				child.SetBackgroundResource(i == 0 ? Resource.Drawable.scopebar_left : Resource.Drawable.scopebar_right);
				child.SetOnTouchListener(this);
			}
		}


		public bool OnTouch(View v, MotionEvent e)
		{
      // Only the finger-up action is handled. The listener runs before the button's own click
      // handling, so CheckedRadioButtonId still holds the previous selection and the comparison
      // can detect a change.
      if (e.Action != MotionEventActions.Up)
        return false;
      var currentId = CheckedRadioButtonId;
      var newId = v.Id;
      if (currentId != newId)
        OnCheckedChanged?.Invoke(this, newId);
      // Returning false leaves the event unconsumed, so the button still receives it and the group
      // checks it as usual.
      return false;
    }
  }
}
