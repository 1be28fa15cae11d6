/*
 * Lets the user pick a car type from the car types of every given fleet, merged into one list
 * sorted by name, and returns both the type and the fleet that offers it. The constructor builds
 * the sorted list. OnCreateView wires a NumberPicker whose positions index that list. BindCarTypes
 * then positions the wheel on the incoming booking type, or on the first entry when there is no
 * match. Each wheel change looks up the owning fleet and refreshes the description, and Select
 * hands the current fleet and type to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    /// <summary>
    /// Select and Cancel are the only ways out: back presses and outside taps are blocked in
    /// OnCreateDialog.
    /// </summary>
    public class CarTypeSelectionDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Receives the chosen fleet and car type when Select is pressed; cancelling never calls
        /// it.
        /// </summary>
        private readonly Action<FleetDetails, CarType> _callbackAction;
        private TextView _txtCarTypeDescription;
        private Button _btnMoreInfo;
        private NumberPicker _npCarTypes;
        private Button _selectButton;
        private Button _cancelButton;
        private FleetDetails _bookingFleet;
        private CarType _bookingCarType;
        private readonly IList<FleetDetails> _fleets;
        /// <summary>
        /// Every car type of every fleet in sorted order; wheel position N always refers to
        /// _carTypes[N].
        /// </summary>
        private readonly List<CarType> _carTypes;

        public CarTypeSelectionDialogFragment(IList<FleetDetails> fleets, FleetDetails bookingFleet, CarType bookingCarType, Action<FleetDetails, CarType> callbackAction)
        {
            _fleets = fleets;
            // The booking values are held as the results of Clone(); a null argument, or a clone
            // that is not of the cast type, leaves the field null.
            _bookingFleet = bookingFleet?.Clone() as FleetDetails;
            _bookingCarType = bookingCarType?.Clone() as CarType;
            _callbackAction = callbackAction;

            _carTypes = new List<CarType>();

            foreach (var fleet in fleets)
                _carTypes.AddRange(fleet.CarTypes);

            // Names are trimmed and upper-cased before the ordinal compare, so " sedan" and
            // "Sedan" sort together; a null name compares below any non-null name.
            _carTypes.Sort((a, b) => string.CompareOrdinal(a.Name?.Trim().ToUpper(), b.Name?.Trim().ToUpper()));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.CarTypeTypePicker, container, false);

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = Application.Context.Resources.GetString(Resource.String.select_car_type);

            _txtCarTypeDescription = view.FindViewById<TextView>(Resource.Id.txtCarTypeDescription);
            _txtCarTypeDescription.MovementMethod = new ScrollingMovementMethod();
            _txtCarTypeDescription.ScrollBarFadeDuration = 0;

            _btnMoreInfo = view.FindViewById<Button>(Resource.Id.btnMoreInfo);
            _btnMoreInfo.Click += (sender, args) =>
            {
                // Opens a separate alert showing the car type name and the full description text;
                // its callback does nothing.
                var alertFragment = new LORRIRIAAlertDialogFragment(_bookingCarType.Name, _txtCarTypeDescription.Text, () => { });
                alertFragment.Show(ParentFragmentManager, "CarTypeDescription");
            };
            // Hidden until a wheel change finds a description longer than three lines.
            _btnMoreInfo.Visibility = ViewStates.Gone;

            _npCarTypes = view.FindViewById<NumberPicker>(Resource.Id.npCarTypes);
            _npCarTypes.ValueChanged += (sender, args) =>
            {
                // NewVal indexes straight into _carTypes because BindNumberPicker displays the
                // names in that same order.
                _bookingCarType = _carTypes[args.NewVal];

                // The first fleet, in _fleets order, that holds a car type with the same
                // Identifier becomes the booking fleet; if none matches, the previous fleet is
                // kept.
                foreach (var fleet in _fleets)
                {
                    var bookingCt = fleet.CarTypes?.FirstOrDefault(ct =>
                        string.CompareOrdinal(ct.Identifier, _bookingCarType.Identifier) == 0);

                    if (bookingCt == null)
                        continue;

                    _bookingFleet = fleet;
                    break;
                }

                UpdateCarTypeDescription(_bookingCarType);

                // LineCount is read right after the new text is set, so the button tracks the
                // description just shown.
                _btnMoreInfo.Visibility = _txtCarTypeDescription.LineCount > 3 ? ViewStates.Visible : ViewStates.Gone;
            };

            _selectButton = view.FindViewById<Button>(Resource.Id.btnSelect);
            _selectButton.Click += (sender, args) =>
            {
                _callbackAction.Invoke(_bookingFleet, _bookingCarType);
                Dismiss();
            };

            _cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);
            _cancelButton.Click += (sender, args) =>
            {
                Dismiss();
            };

            // Shows the incoming type's description; BindCarTypes may replace it when it falls
            // back to the first entry.
            UpdateCarTypeDescription(_bookingCarType);
            BindCarTypes();

            return view;
        }

        private void UpdateCarTypeDescription(CarType selectedCarType)
        {
            // A null car type leaves the previous description text in place.
            if (selectedCarType != null)
            {
                _txtCarTypeDescription.Text = selectedCarType.NMsg;
            }
        }

        private void BindCarTypes()
        {
            BindNumberPicker(_npCarTypes, _carTypes.Select(ct => ct.Name).ToArray());

            // Both identifier and name (case-insensitive) must match; with no match the wheel
            // falls back to the first item, and _bookingCarType and _bookingFleet follow it.
            var index = _carTypes.FindIndex(c =>
                c.Identifier == _bookingCarType?.Identifier &&
                c.Name.Equals(_bookingCarType?.Name, StringComparison.OrdinalIgnoreCase));

            // With an empty list, index stays -1 and the booking values are left as passed in.
            if (index < 0 && _carTypes.Count > 0)
            {
                index = 0;
                _bookingCarType = _carTypes[0];
                // The fleet is looked up by Identifier as on a wheel change; if no fleet offers
                // the type, the previous booking fleet stays.
                _bookingFleet = _fleets.FirstOrDefault(f => f.CarTypes?.Any(ct =>
                    string.CompareOrdinal(ct.Identifier, _bookingCarType.Identifier) == 0) == true) ?? _bookingFleet;
                UpdateCarTypeDescription(_bookingCarType);
            }

            // A negative index can only remain here when the list is empty, and then the picker
            // gets 0.
            _npCarTypes.Value = index >= 0 ? index : 0;
        }

        private void BindNumberPicker(NumberPicker np, string[] items)
        {
            // An empty list leaves the picker with its layout defaults.
            if (!items.Any())
                return;

            // The names are set before MaxValue, so the displayed array is never shorter than the
            // 0..Length-1 range. For 3 items the range is 0 to 2, with no wrap from the last item
            // back to the first.
            np.SetDisplayedValues(items);
            np.MinValue = 0;
            np.MaxValue = items.Length - 1;
            np.WrapSelectorWheel = false;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
    }
}
