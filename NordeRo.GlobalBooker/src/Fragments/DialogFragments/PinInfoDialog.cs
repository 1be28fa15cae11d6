/*
 * Asks for a four-character numeric PIN in a borderless, titleless dialog and returns it as an
 * int. The soft keyboard is forced open when the view is created and hidden again before either
 * button's callback runs. OK is enabled only while the trimmed text is four characters that parse
 * as an int. Cancel calls a separate callback with no value.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class PinInfoDialog : AndroidX.Fragment.App.DialogFragment
    {
        private readonly Action<int> _callbackAction;
        private readonly Action _cancelCallbackAction;
        private readonly string _value;

        public PinInfoDialog(Action<int> callbackAction, Action cancelCallbackAction)
        {
            _callbackAction = callbackAction;
            _cancelCallbackAction = cancelCallbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Taken once here and shared by the OK and Cancel handlers to hide the keyboard.
            var imm = (InputMethodManager) Activity.GetSystemService(Context.InputMethodService);
            var view = inflater.Inflate(Resource.Layout.PinInfoDialog, container, false);

            if (Dialog?.Window != null)
            {
                // A transparent window background lets the layout's own shape show; NoTitle is
                // requested while the content is being created.
                Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            }

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);

            var txtValue = view.FindViewById<EditText>(Resource.Id.txtValue);
            txtValue.RequestFocus();
            // Forces the keyboard up together with the focused field, so the user can type
            // immediately.
            imm.ToggleSoftInput(ShowFlags.Forced, 0);

            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);
            var btnOk = view.FindViewById<TextView>(Resource.Id.btnOk);
            btnOk.Enabled = !string.IsNullOrWhiteSpace(_value);

            // The keyboard's Go action runs the same handler as tapping OK.
            txtValue.EditorAction += (sender, args) =>
            {
                if (args.ActionId == ImeAction.Go)
                {
                    btnOk.CallOnClick();
                }
            };

            txtValue.TextChanged += (sender, args) =>
            {
                // Empty input, or any trimmed length other than 4, disables OK.
                if (string.IsNullOrWhiteSpace(args.Text?.ToString()?.Trim()) || args.Text?.ToString()?.Trim()?.Length != 4)
                {
                    btnOk.Enabled = false;
                }
                else
                {
                    // "0123" parses to 123, so a leading zero is lost in the int handed to the
                    // callback.
                    if (int.TryParse(args.Text?.ToString()?.Trim(), out var pin))
                        btnOk.Enabled = true;
                }
            };

            btnOk.Click += (sender, args) =>
            {
                imm.HideSoftInputFromWindow(txtValue.WindowToken, 0);

                // When parsing fails, the callback is skipped but the dialog still closes.
                if (int.TryParse(txtValue.Text?.Trim(), out var pin))
                {
                    _callbackAction?.Invoke(pin);
                }

                Dismiss();
            };

            btnCancel.Click += (sender, args) =>
            {
                imm.HideSoftInputFromWindow(txtValue.WindowToken, 0);
                _cancelCallbackAction?.Invoke();
                Dismiss();
            };

            return view;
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
