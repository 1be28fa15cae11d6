/*
 * Edits one DataField's content in a custom dialog with no title bar, choosing the keyboard type
 * from the field's data type. OK writes the raw text back into the DataField object and then calls
 * a parameterless callback, so the caller reads the new value through its own reference. OK is
 * disabled while the text is blank only for mandatory fields. Cancel leaves FieldContent
 * unchanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class DataFieldDialogFragment : DialogFragment
    {
        private readonly Action _callbackAction;
        private readonly DataField _dataField;

        public DataFieldDialogFragment(DataField dataField, Action callbackAction)
        {
            _dataField = dataField;
            _callbackAction = callbackAction;
        }

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            var view = inflater.Inflate(Resource.Layout.DataFieldDialog, container, false);

            if (Dialog?.Window != null)
            {
                Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            }

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = _dataField?.Description;

            var txtValue = view.FindViewById<EditText>(Resource.Id.txtValue);
            txtValue.RequestFocus();
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);

            // Integer gets a numeric keyboard whose key listener accepts only the characters 0-9.
            // Decimal gets a numeric keyboard that allows a decimal point. Every other type gets
            // plain text.
            if (_dataField.DataType == PlaceTagDataType.Integer)
            {
                txtValue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberVariationNormal | InputTypes.TextFlagNoSuggestions;
                txtValue.KeyListener = DigitsKeyListener.GetInstance("0123456789");
            }
            else if (_dataField.DataType == PlaceTagDataType.Decimal)
                txtValue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.TextFlagNoSuggestions;
            else
                txtValue.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;

            if (!string.IsNullOrWhiteSpace(_dataField?.FieldContent))
                txtValue.Append(_dataField?.FieldContent);

            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);

            var btnOk = view.FindViewById<TextView>(Resource.Id.btnOk);
            // IsMandatory == false is the only way OK starts enabled with blank content. With a
            // null _dataField the comparison is false, so content is required. Example: a
            // mandatory field holding "  " starts with OK disabled.
            btnOk.Enabled = _dataField?.IsMandatory == false || !string.IsNullOrWhiteSpace(_dataField?.FieldContent);

            txtValue.EditorAction += (sender, args) =>
            {
                if (args.ActionId == ImeAction.Go)
                {
                    btnOk.CallOnClick();
                }
            };

            txtValue.TextChanged += (sender, args) =>
            {
                // The same rule as the initial state, applied to the trimmed live text.
                btnOk.Enabled = _dataField?.IsMandatory == false || !string.IsNullOrWhiteSpace(args.Text?.ToString().Trim());

            };

            btnOk.Click += (sender, args) =>
            {
                // Stores the untrimmed text even though the enable check trims it: "  7 " is saved
                // with its spaces.
                _dataField.FieldContent = txtValue.Text;
                imm.HideSoftInputFromWindow(txtValue.WindowToken, HideSoftInputFlags.None);
                // The callback runs after FieldContent is updated, so it sees the new value.
                _callbackAction?.Invoke();
                Dismiss();
            };

            btnCancel.Click += (sender, args) =>
            {
                imm.HideSoftInputFromWindow(txtValue.WindowToken, HideSoftInputFlags.None);
                Dismiss();
            };

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Both flags are cleared, so only OK or Cancel close the dialog.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
