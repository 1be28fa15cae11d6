/*
 * LinearLayout that inflates the BookingsSettingsType layout into itself and exposes the
 * ScopeBarRadioGroup found there, so callers can pick a segment by id.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace NordeRo.GlobalBooker.CustomControl
{
	public sealed class HomeRoamingScopeBar : LinearLayout
	{
		public ScopeBarRadioGroup RadioGroup { get; private set; }

		public HomeRoamingScopeBar(Context context) : base(context)
		{
			// Set first in both constructors.
			this.Clickable = true;

			// In the layout editor nothing is inflated, so RadioGroup stays null.
			if (!this.IsInEditMode)
			{
				var inflater = LayoutInflater.From(context);
				inflater.Inflate(Resource.Layout.BookingsSettingsType, this);

				LoadViews();
			}
		}

		public HomeRoamingScopeBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			this.Clickable = true;

			if (!this.IsInEditMode)
			{
				var inflater = LayoutInflater.From(context);
				inflater.Inflate(Resource.Layout.BookingsSettingsType, this);

				LoadViews();
			}
		}

		/// <summary>
		/// Checks the button through RadioGroup.Check. ScopeBarRadioGroup raises OnCheckedChanged
		/// only from touches, so this call does not raise it.
		/// </summary>
		public void SetChecked(int resourceId)
		{
			RadioGroup.Check(resourceId);
		}

		void LoadViews()
		{
			// Returns null if no scopebar_group view exists, and the cast throws if it is some
			// other view type.
			RadioGroup = (ScopeBarRadioGroup)FindViewById(Resource.Id.scopebar_group);

		}
	}
}
