/*
 * Edits a list of place data fields, working on clones of the entries it is given. Tapping a row
 * opens an editor chosen by data type: a dialog for text and numbers, a bottom-sheet time picker
 * that uses the pickup location's time zone, or an in-place toggle for booleans. After every edit
 * the whole list is redrawn and the save button is re-evaluated. Save hands the edited list to the
 * owner, and back hands it null.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Utils;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    public class PlaceDetailFragment : Fragment, IBackButton
    {
        /// <summary>
        /// Receives the edited list on save and null on back, so the owner can tell a save from a
        /// cancel.
        /// </summary>
        private readonly Action<PlaceDetailFragment, IList<DataField>> _onDoneAction;

        /// <summary>
        /// Holds the clones. Every editor writes into these entries, and this same list is given to
        /// the adapter and passed out on save.
        /// </summary>
        private readonly IList<DataField> _dataFields = new List<DataField>();

        private RecyclerView _rvDataFields;
        private TimeZoneInfo _timeZone;
        private Button _btnSave;
		private PlaceDetailsListAdapter _placeDetailsListAdapter;

        public PlaceDetailFragment(GEOLocation pickupLocation, IList<DataField> dataFields, Action<PlaceDetailFragment, IList<DataField>> onDoneAction)
        {
            _onDoneAction = onDoneAction;
            foreach (var field in dataFields)
            {
				// A blank boolean gets "❌" so the toggle has a starting state. This is set on the
				// incoming field before cloning, so the caller's object changes too. Null entries
				// stay null in the copied list.
				if (field?.DataType == PlaceTagDataType.Boolean && string.IsNullOrWhiteSpace(field.FieldContent))
					field.FieldContent = "❌";

                _dataFields.Add(field?.Clone() as DataField);
            }

            // The time zone is resolved once from the pickup location and is used only by the time
            // picker.
            _timeZone = Utils.Utils.Instance.GetTimeZone(pickupLocation);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PlaceDetailsFragment, null);

            // Setup the top navigation bar
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
	            toolbar.SetBackgroundColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            }
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            toolbar.NavigationClick += (sender, args) =>
            {
                OnBackButtonClick();
            };

            _rvDataFields = view.FindViewById<RecyclerView>(Resource.Id.rvDataFields);

			_placeDetailsListAdapter = new PlaceDetailsListAdapter(_dataFields, (field) =>
			{
				// Data types not listed here are ignored on tap.
				switch (field.DataType)
				{
					case PlaceTagDataType.String:
					case PlaceTagDataType.Integer:
					case PlaceTagDataType.Decimal:
						// The dialog's done callback redraws the whole list and re-checks the save
						// button.
						new DataFieldDialogFragment(field, () =>
						{
							_placeDetailsListAdapter?.NotifyDataSetChanged();
							EnableButtons();
                        }).Show(ParentFragmentManager, "Place Data field Dialog");
                        break;
					case PlaceTagDataType.DateTime:
						new DataFieldTimePickerBottomSheetDialogFragment(_timeZone, field, () =>
                        {
                            _placeDetailsListAdapter?.NotifyDataSetChanged();
                            EnableButtons();
                        }).Show(ParentFragmentManager, "Time Selection Dialog");
						break;
					case PlaceTagDataType.Boolean:
						// The value "❌" becomes "✅", and anything else becomes "❌"; for example,
						// "✅" turns back into "❌".
						field.FieldContent = string.CompareOrdinal(field.FieldContent, "❌") == 0 ? "✅" : "❌";
                        _placeDetailsListAdapter?.NotifyDataSetChanged();
                        EnableButtons();
                        break;
                }
            });

            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvDataFields.SetLayoutManager(layoutManager);
            _rvDataFields.SetAdapter(_placeDetailsListAdapter);
            _rvDataFields.SetItemAnimator(new DefaultItemAnimator());
            var dividerItemDecoration = new DividerItemDecoration(_rvDataFields.Context, layoutManager.Orientation);
            _rvDataFields.AddItemDecoration(dividerItemDecoration);

            _btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            _btnSave.Click += (sender, args) =>
            {
                // Passes the live list rather than a copy.
                _onDoneAction?.Invoke(this, _dataFields);
            };

			// Sets the starting state, so save is disabled while any mandatory field is blank.
			EnableButtons();
			
			return view;
        }

        /// <summary>
        /// Save is enabled only if no non-null mandatory field is blank, and the loop stops at the
        /// first one that is. For example, [mandatory "", optional ""] leaves save disabled.
        /// Boolean fields never block save, because the constructor gave blank ones "❌".
        /// </summary>
        private void EnableButtons()
        {
	        var allFieldsValid = true;
	        foreach (var field in _dataFields)
	        {
		        if (field?.IsMandatory == true && string.IsNullOrWhiteSpace(field?.FieldContent))
		        {
			        allFieldsValid = false;
			        break;
		        }
	        }

			_btnSave.Enabled = allFieldsValid;
        }

        /// <summary>
        /// Reports null, so none of the edits are returned.
        /// </summary>
        public void OnBackButtonClick()
        {
            _onDoneAction?.Invoke(this, null);
        }
    }
}
