/*
 * Shows a screen where the user types an SMS verification code for the email passed in. As soon as
 * the field holds four characters, it hides the keyboard, shows a progress bar and sends the code
 * to GlobalBookerModel.Instance.VerifyCustomer. If the returned customer is non-null, the caller's
 * callback runs with false. If verification fails with a message, an alert opens, and closing it
 * puts focus and the keyboard back on the field. Back navigation opens a bottom sheet that offers
 * to resend the code or to cancel, and cancelling runs the callback with true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// Implements IBackButton so the hosting code can route the hardware back key to
    /// OnBackButtonClick, the same path the toolbar arrow takes.
    /// </summary>
    public class SMSVerificationFragment : AndroidX.Fragment.App.Fragment, IBackButton
    {
        private EditText _txtVerificationCode;
        private readonly string _email = null;
        private readonly Action<bool, SMSVerificationFragment> _callbackAction = null;
        private readonly string _title = null;
        private ProgressBar _progressBar;

        /// <summary>
        /// The callback's bool is false after a successful verification and true when the user
        /// cancels, and the fragment passes itself so the receiver can remove it.
        /// </summary>
        public SMSVerificationFragment(string email, string title, Action<bool, SMSVerificationFragment> callbackAction)
        {
            _email     = email?.Clone() as string; 
            _title = title?.Clone() as string;
            _callbackAction = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Captured once here and reused by the text-change and dialog closures below; it is
            // null when the fragment has no Activity, and those uses are null-conditional.
            InputMethodManager imm = (InputMethodManager)Activity?.GetSystemService(global::Android.Content.Context.InputMethodService);

            View view = inflater.Inflate(Resource.Layout.SMSVerificationFragment, null);

            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);
            // The toolbar's up arrow goes through the same resend/cancel bottom sheet as the back
            // key.
            toolbar.NavigationClick += (sender, args) => OnBackButtonClick();

            TextView lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = _title;

            _txtVerificationCode = view.FindViewById<EditText>(Resource.Id.txtVerificationCode);
            _txtVerificationCode.TextChanged += async (sender, args) =>
            {
                // Fires each time the text length becomes exactly four, so deleting a fifth
                // character back to four sends the code again.
                if (args.Text.Count() == 4)
                {
                    IBinder token = View.RootView.WindowToken;
                    Activity?.CurrentFocus?.ClearFocus();
                    imm?.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
                    // The handler is async, so this 200 ms pause after hiding the keyboard does
                    // not block the UI thread before the progress bar appears.
                    await Task.Delay(200);
                    Activity?.RunOnUiThread(() =>
                    {
                        _progressBar.Visibility = ViewStates.Visible;
                    });
                    // The result callback may arrive off the UI thread, so every view change
                    // inside it is wrapped in RunOnUiThread.
                    GlobalBookerModel.Instance.VerifyCustomer(_email, VerificationType.SMS, args.Text.ToString(), async (customer, message) => 
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            _progressBar.Visibility = ViewStates.Gone;
                        });
                        await Task.Delay(200);
                        Activity?.RunOnUiThread(() =>
                        {
                            // When the customer is null and the message is blank, only the
                            // progress bar is hidden and the entered code stays in the field.
                            if (customer != null)
                            {
                                _callbackAction?.Invoke(false, this);
                            }
                            else if (!string.IsNullOrWhiteSpace(message))
                            {
                                // The dialog's dismiss action gives focus back to the code field
                                // and forces the keyboard open again so the user can retype.
                                LORRIRIAAlertDialogFragment messageDialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.verification_failed), message, () =>
                                {
                                    _txtVerificationCode.RequestFocus();
                                    imm?.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                                });
                                messageDialog.Show(ParentFragmentManager, "Verification Failed Dialog");
                            }
                        });
                    });
                }
            };
            _txtVerificationCode.EditorAction += (sender, arg) => { };
            _txtVerificationCode.RequestFocus();
            imm?.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);

            // Assigned after the text handler is attached, which is fine because the handler only
            // reads it once text changes, after this method has returned.
            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            return view;
        }

        public void OnBackButtonClick ()
        {
            InputMethodManager imm = (InputMethodManager)Activity?.GetSystemService(Context.InputMethodService);
            IBinder token = View.RootView.WindowToken;
            imm.HideSoftInputFromWindow(token, HideSoftInputFlags.None);

            // The first action asks for a new SMS and ignores its result. The second action runs
            // the callback with true, which signals a cancel.
            RegistrationVerificationBottomSheetDialogFragment bottomSheetDialog = new RegistrationVerificationBottomSheetDialogFragment(() =>
            {
                GlobalBookerModel.Instance.ResendVerification(_email, VerificationType.SMS, (success, message) => { });
            }, () => { _callbackAction?.Invoke(true, this); });
            bottomSheetDialog.Show(ParentFragmentManager, "ResendCode CancelRegistration Dialog");
        }
    }
}
