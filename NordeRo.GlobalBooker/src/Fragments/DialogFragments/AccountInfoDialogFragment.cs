/*
 * Asks the user for one text value in a custom dialog with no title bar and a transparent
 * background, then hands the trimmed result to a callback. The constructor stores the title, the
 * initial value, the input mode and the callback. OnCreateDialog makes the dialog non-cancelable.
 * OnCreateView inflates the layout, opens the soft keyboard, and wires the OK, Cancel and keyboard
 * Go actions. OK stays disabled while the field is blank unless empty text is allowed, so the
 * callback can only receive blank text in that case.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class AccountInfoDialogFragment : DialogFragment
    {
        private readonly string _title;
        /// <summary>
        /// Receives the trimmed field text when OK is pressed; Cancel closes the dialog without
        /// calling it.
        /// </summary>
        private readonly Action<string> _callbackAction;
        private readonly bool _isNumberOnly;
        /// <summary>
        /// Checked before _isNumberOnly, so a PIN always gets a masked numeric field even if
        /// number-only is also set.
        /// </summary>
        private readonly bool _isPIN;
        private readonly bool _allowEmptyText;
        private readonly string _value;

        public AccountInfoDialogFragment(string title, string value, bool isNumberOnly,
            bool isPIN, Action<string> callbackAction, bool allowEmptyText = false)
        {
            _title = title;
            _value = value;
            _isNumberOnly = isNumberOnly;
            _isPIN = isPIN;
            _callbackAction = callbackAction;
            _allowEmptyText = allowEmptyText;
        }

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            var view = inflater.Inflate(Resource.Layout.AccountInfoDialog, container, false);

            if (Dialog?.Window != null)
            {
                Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            }

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = _title;

            var txtValue = view.FindViewById<EditText>(Resource.Id.txtValue);
            // Focus is requested before the forced keyboard toggle so the keyboard opens for this
            // field.
            txtValue.RequestFocus();
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);

            if (_isPIN)
                txtValue.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationPassword | InputTypes.TextFlagNoSuggestions;
            else if (_isNumberOnly)
                txtValue.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
            else
                txtValue.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;

            txtValue.Hint = _title;

            // Append leaves the cursor after the initial value; a null or whitespace-only value
            // leaves the field empty.
            if (!string.IsNullOrWhiteSpace(_value))
                txtValue.Append(_value);

            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);

            var btnOk = view.FindViewById<TextView>(Resource.Id.btnOk);
            // The initial state follows the same rule as TextChanged below: with allowEmptyText
            // false, a value of "  " starts with OK disabled.
            btnOk.Enabled = _allowEmptyText || !string.IsNullOrWhiteSpace(_value);

            txtValue.EditorAction += (sender, args) =>
            {
                if (args.ActionId == ImeAction.Go)
                {
                    // The keyboard's Go action runs OK's click handler.
                    btnOk.CallOnClick();
                }
            };

            txtValue.TextChanged += (sender, args) =>
            {
                // Whitespace-only text counts as empty: "  " trims to "", so OK is disabled unless
                // empty text is allowed.
                btnOk.Enabled = _allowEmptyText || !string.IsNullOrWhiteSpace(args.Text?.ToString().Trim());
            };

            btnOk.Click += (sender, args) =>
            {
                // The keyboard was opened with a forced toggle, so each close path hides it
                // explicitly before dismissing.
                imm.HideSoftInputFromWindow(txtValue.WindowToken, HideSoftInputFlags.None);
                _callbackAction?.Invoke(txtValue.Text?.Trim());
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
            // Both the fragment flag and the dialog flag are cleared, so the back key and outside
            // taps don't close the dialog; only OK or Cancel do.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
