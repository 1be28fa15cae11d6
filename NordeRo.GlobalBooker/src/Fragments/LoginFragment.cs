/*
 * Shows an email and password sign-in screen, fills it in from the shared GlobalBookerModel
 * singleton, and reports the outcome through the two constructor callbacks. OnCreateView inflates
 * the layout and wires the toolbar, keyboard, forgotten-password and login handlers. It then
 * chooses a start state: an email with a stored password starts a login at once, an email alone
 * focuses the password field, and no email focuses the email field. Input is checked by the
 * validation helpers before EmailLogin or SendForgottenPassword is called. Both network callbacks
 * post their UI work through Activity.RunOnUiThread.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    public class LoginFragment : Fragment, IBackButton
    {
        /// <summary>
        /// Invoked only after a LoggedIn result, so the value it receives is always true.
        /// </summary>
        private readonly Action<bool> _onDoneAction;
        /// <summary>
        /// Receives this fragment so the owner can act on it; it is called only from
        /// OnBackButtonClick.
        /// </summary>
        private readonly Action<LoginFragment> _onBackAction;

        private RelativeLayout _rootLayout;
        private EditText _txtEmail;
        private EditText _txtPassword;
        private TextView _lnkForgottenPassword;
        private Button _loginButton;
        private ProgressBar _progressBar;

        /// <summary>
        /// Either callback may be null, because each is invoked with ?. and is then skipped.
        /// </summary>
        public LoginFragment(Action<bool> onDone, Action<LoginFragment> onBack)
        {
            _onDoneAction = onDone;
            _onBackAction = onBack;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Fetched once and captured by the editor-action and click handlers below.
            var imm = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);

            View view = inflater.Inflate(Resource.Layout.LoginFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            // Setup the top navigation bar
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
	            toolbar.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            }
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            toolbar.NavigationClick += (sender, args) =>
            {
                OnBackButtonClick();
            };

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            _txtEmail = view.FindViewById<EditText>(Resource.Id.txtEmail);
            // Null-conditional access, so a missing customer or email leaves the field empty.
            _txtEmail.Text = GlobalBookerModel.Instance?.Customer?.Email;
            if (string.IsNullOrWhiteSpace(_txtEmail.Text))
            {
                _txtEmail.RequestFocus();
                imm.ToggleSoftInput(ShowFlags.Forced, 0);
            }
            _txtPassword = view.FindViewById<EditText>(Resource.Id.txtPassword);
            // The stored password is filled in only when both the customer and the local settings
            // are explicitly marked as not OpenAuth (== false, so null does not pass) and the
            // stored password is not blank.
            if (GlobalBookerModel.Instance.Customer?.IsOpenAuthCustomer == false && GlobalBookerModel.Instance.LocalSettings?.OpenAuthLogin == false && !string.IsNullOrWhiteSpace(GlobalBookerModel.Instance.LocalSettings?.Password))
                _txtPassword.Text = GlobalBookerModel.Instance.LocalSettings?.Password;

            // The keyboard's Go action hides the keyboard and runs the login click handler, so it
            // gets the same validation as the button.
            _txtPassword.EditorAction += (sender, args) =>
            {
                if (args.ActionId == ImeAction.Go)
                {
                    imm.HideSoftInputFromWindow(_txtPassword.WindowToken, 0);
                    // _loginButton is assigned later in this method, but the handler can only fire
                    // after the view is shown, so the field is set by then.
                    _loginButton.CallOnClick();
                }
            };
            _lnkForgottenPassword = view.FindViewById<TextView>(Resource.Id.lnkForgottenPassword);
            var hotlineInformation = Application.Context.GetString(Resource.String.forgot_your_password);
            var hotlineLinkSpanText = new SpannableString(hotlineInformation);
            // The underline covers the whole string, from 0 to Length.
            hotlineLinkSpanText.SetSpan(new UnderlineSpan(), 0, hotlineInformation.Length, 0);
            _lnkForgottenPassword.TextFormatted = hotlineLinkSpanText;
            _lnkForgottenPassword.Click += (sender, args) =>
            {
	            // Taps are ignored while the activity is finishing.
	            if (Activity?.IsFinishing == true)
		            return;

	            // Focus is cleared and the keyboard hidden before validation, so a validation
	            // alert is not covered by the keyboard.
	            if (_txtEmail.IsFocused)
		            _txtEmail.ClearFocus();
                if (_txtPassword.IsFocused)
                    _txtPassword.ClearFocus();

                imm.HideSoftInputFromWindow(_lnkForgottenPassword.WindowToken, 0);

                if (!IsEmailDataValid(_txtEmail.Text))
	                return;

				// The resource is a format string whose {0} takes the entered email, and the
				// result becomes the dialog's message.
				var msg = string.Format(Resources.GetString(Resource.String.forgotten_password_email_text), _txtEmail.Text);
                // This action runs only when the user confirms in the dialog; the spinner stays
                // visible until the request's callback hides it.
                var forgotPasswordDialog = new ForgotPasswordDialog(() =>
                {
                    _progressBar.Visibility = ViewStates.Visible;
                    GlobalBookerModel.Instance.SendForgottenPassword(_txtEmail.Text, (message) =>
	                {
						// If the activity is finishing when the result arrives, the spinner and
						// the alert are skipped.
						if (Activity?.IsFinishing ?? false)
							return;

		                Activity?.RunOnUiThread(() =>
		                {
			                _progressBar.Visibility = ViewStates.Gone;
			                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.forgotten_password), message, Activity);
		                });
	                });
                }, _txtEmail.Text, msg);

                forgotPasswordDialog.Show(ParentFragmentManager, "Forgot Password Dialog");
            };

            _loginButton = view.FindViewById<Button>(Resource.Id.btnLogin);
            _loginButton.Click += (sender, args) =>
            {
                // The email is trimmed for both validation and login, while the password is used
                // exactly as typed.
                if (!IsLoginDataValid(_txtEmail.Text.Trim(), _txtPassword.Text))
	                return;

                // The progress dialog stays up until the login callback dismisses it.
                var progressDialog = new ProgressDialogFragment();
	            progressDialog.Show(ParentFragmentManager, "Login Progress Dialog");

	            GlobalBookerModel.Instance.EmailLogin(_txtEmail.Text.Trim(), _txtPassword.Text, false, false, (state, message) =>
                {
	                Activity?.RunOnUiThread(() =>
	                {
		                // Dismissed and cleared before branching, so success and failure both
		                // remove it.
		                progressDialog?.Dismiss();
		                progressDialog = null;

		                // On failure an alert appears only if a non-empty message came back;
		                // otherwise closing the progress dialog is the only visible effect.
		                if (state == LoginState.LoggedIn)
		                {
			                _onDoneAction?.Invoke(state == LoginState.LoggedIn);
		                }
		                else if (!string.IsNullOrEmpty(message))
		                {
							if (Activity?.IsFinishing ?? false)
								return;

							MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.login), message, Activity);
                        }
	                });
                });
            };

            // With no email, the view is returned with the email field focused, as set up above.
            if (string.IsNullOrWhiteSpace(_txtEmail.Text))
	            return view;

            // An email together with a filled password starts a login as soon as the view is
            // created; an email alone moves focus and the keyboard to the password field.
            if (!string.IsNullOrWhiteSpace(_txtPassword.Text))
				_loginButton.PerformClick();
            else
            {
                _txtPassword.RequestFocus();
                imm.ToggleSoftInput(ShowFlags.Forced, 0);
            }

			return view;
        }

        /// <summary>
        /// Runs three checks in order: the email is present, the email is well formed, and the
        /// password is present and accepted. The first failure shows one alert and returns false,
        /// so the user sees one error at a time. Both email failures show the same message.
        /// </summary>
        private bool IsLoginDataValid(string email, string pass)
        {
	        if (!ValidationManager.Instance.IsValueProvided(email?.Trim()))
	        {
		        MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_login_details),
			        Resources.GetString(Resource.String.please_enter_a_valid_email_address), Activity);
		        return false;
            }

	        if (!ValidationManager.Instance.IsEmailValid(email?.Trim()))
	        {
		        MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_login_details),
			        Resources.GetString(Resource.String.please_enter_a_valid_email_address), Activity);
		        return false;
            }

	        if (!ValidationManager.Instance.IsValueProvided(pass) || !ValidationManager.Instance.IsPasswordValid(pass))
	        {
		        MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_login_details),
			        Resources.GetString(Resource.String.short_password), Activity);
		        return false;
            }

	        return true;
        }

        /// <summary>
        /// Has the same shape as the email checks in IsLoginDataValid, but uses the
        /// forgotten-password title, and a malformed email gets its own message.
        /// </summary>
        private bool IsEmailDataValid(string email)
        {
            if (!ValidationManager.Instance.IsValueProvided(email.Trim()))
            {
				MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.forgotten_password), 
													Resources.GetString(Resource.String.please_enter_a_valid_email_address), Activity);
				return false;
            }

            if (!ValidationManager.Instance.IsEmailValid(email.Trim()))
            {
				MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.forgotten_password),
													Resources.GetString(Resource.String.email_does_not_belong_to_account), Activity);
				return false;
            }

            return true;
        }

		/// <summary>
		/// Shared by the toolbar's up arrow and by IBackButton callers. It hides the keyboard using
		/// the root layout's window token and then hands control to the owner.
		/// </summary>
		public void OnBackButtonClick()
		{
			var imm = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
			imm.HideSoftInputFromWindow(_rootLayout.WindowToken, 0);
			_onBackAction?.Invoke(this);
        }
    }
}
