/*
 * Drives the signed-out start screen, where every route ends in ContinueToHome. Login pushes
 * LoginFragment; the Facebook route calls LoggedOutActivity.LoginWithFacebook and branches on the
 * LoginState; sign-up validates the form, calls RegisterCustomer, then shows the service's
 * message, then VerifyCustomer when doVerify is set, then SignIn. _openAuthCustomer, set by the
 * ProviderLogin branch, switches sign-up to a password-less mode for the rest of the fragment's
 * life. Model callbacks come back through RunOnUiThread before touching views.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The signed-out landing of LoggedOutActivity: log in (LoginFragment), log in with Facebook
    /// (LoggedOutActivity's Facebook sign-in), or sign up (GlobalBookerModel.RegisterCustomer, the
    /// SMS code when the service asks for it, then sign-in). Every sign-in that succeeds opens the
    /// home screen and closes the signed-out one.
    /// </summary>
    public class StartupFragment : Fragment
    {
        /// <summary>
        /// The scroll view holding the sign-up form; the Sign up button and the ProviderLogin
        /// branch make it visible.
        /// </summary>
        private View _signUpForm;
        private EditText _txtFirstName;
        private EditText _txtLastName;
        private EditText _txtEmail;
        private EditText _txtContactNumber;
        private EditText _txtPassword;
        private EditText _txtPasswordConfirm;
        private EditText _txtPromoCode;
        /// <summary>
        /// Both password rows are hidden for a Facebook sign-up.
        /// </summary>
        private View _rlPassword;
        private View _rlPasswordConfirm;
        /// <summary>
        /// Shown for each model call and hidden again in its callback.
        /// </summary>
        private ProgressBar _progressBar;

        /// <summary>
        /// Set when Facebook signs in someone the booking service does not know yet; signing up
        /// then registers that Facebook user, with no password.
        /// </summary>
        private CustomerDetailsMain _openAuthCustomer;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.StartupFragment, null);

            // The up button of the toolbar opens the drawer (LoggedOutActivity.OnOptionsItemSelected).
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);
            Bitmap menuIconBitmap = AppStyle.ImageOfMenuIcon(new RectF(0, 0, 75, 75), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            actionBar.SetHomeAsUpIndicator(new BitmapDrawable(Resources, menuIconBitmap));

            view.FindViewById(Resource.Id.loginButton).Click += (sender, args) => ShowLogin();
            // Only reveals the form; nothing is sent until btnSignup is pressed.
            view.FindViewById(Resource.Id.signupButton).Click += (sender, args) => _signUpForm.Visibility = ViewStates.Visible;

            var rlLoginWithFacebook = view.FindViewById(Resource.Id.rlLoginWithFacebook);
            // Shown only when AppConfiguration exists and FacebookLoginEnabled is true; a null
            // configuration hides it.
            rlLoginWithFacebook.Visibility = GlobalBookerModel.Instance.AppConfiguration?.FacebookLoginEnabled == true ? ViewStates.Visible : ViewStates.Gone;
            rlLoginWithFacebook.Click += (sender, args) => LoginWithFacebook();

            // The fields are looked up after the click handlers are attached, which works because
            // the handlers read them only when clicked.
            _signUpForm = view.FindViewById(Resource.Id.scrollView);
            _txtFirstName = view.FindViewById<EditText>(Resource.Id.txtFirstName);
            _txtLastName = view.FindViewById<EditText>(Resource.Id.txtLastName);
            _txtEmail = view.FindViewById<EditText>(Resource.Id.txtEmail);
            _txtContactNumber = view.FindViewById<EditText>(Resource.Id.txtContactNumber);
            _rlPassword = view.FindViewById(Resource.Id.rlPassword);
            _txtPassword = view.FindViewById<EditText>(Resource.Id.txtPassword);
            _rlPasswordConfirm = view.FindViewById(Resource.Id.rlPasswordConfirm);
            _txtPasswordConfirm = view.FindViewById<EditText>(Resource.Id.txtPasswordConfirm);
            _txtPromoCode = view.FindViewById<EditText>(Resource.Id.txtPromoCode);
            view.FindViewById<Button>(Resource.Id.btnSignup).Click += (sender, args) => SignUp();

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            return view;
        }

        private void ShowLogin()
        {
            var activity = (AppCompatActivity)Activity;
            // The first callback goes home; the second removes the LoginFragment when it closes.
            FragmentsManager.Instance.AddFragment(activity, Resource.Id.frameContainer, new LoginFragment(
                loggedIn => ContinueToHome(),
                loginFragment => FragmentsManager.Instance.RemoveFragment(activity, loginFragment)), true);
        }

        private void LoginWithFacebook()
        {
            // Outside LoggedOutActivity this does nothing and shows no progress.
            if (!(Activity is LoggedOutActivity loggedOutActivity))
                return;

            _progressBar.Visibility = ViewStates.Visible;
            loggedOutActivity.LoginWithFacebook((success, state, message, cancelled, customerDetails) => Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Gone;
                switch (state)
                {
                    case LoginState.LoggedIn:
                        ContinueToHome();
                        break;

                    case LoginState.InRegistration:
                        // Passes no password: after the code, SignIn uses OpenAuthLogin if the
                        // details are marked IsOpenAuthCustomer, else EmailLogin with a null
                        // password.
                        VerifyCustomer(customerDetails, null, GlobalBookerModel.Instance.Customer);
                        break;

                    case LoginState.ProviderLogin:
                        // The service does not know this Facebook user: the sign-up form takes the
                        // Facebook details, and the user adds the rest.
                        _openAuthCustomer = customerDetails;
                        _txtFirstName.Text = customerDetails?.FirstName;
                        _txtLastName.Text = customerDetails?.LastName;
                        _txtEmail.Text = customerDetails?.Email;
                        // With _openAuthCustomer set, IsSignUpDataValid also skips both password
                        // checks.
                        _rlPassword.Visibility = ViewStates.Gone;
                        _rlPasswordConfirm.Visibility = ViewStates.Gone;
                        _signUpForm.Visibility = ViewStates.Visible;
                        break;

                    default:
                        // A cancelled attempt or an empty message ends with no alert; the progress
                        // bar is already hidden.
                        if (!cancelled && !string.IsNullOrWhiteSpace(message))
                            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.facebook_login_failed), message, Activity);
                        break;
                }
            }));
        }

        private void SignUp()
        {
            // Once the Facebook branch has set _openAuthCustomer it is never cleared here, so
            // every later sign-up from this fragment is password-less.
            bool isOpenAuth = _openAuthCustomer != null;
            if (!IsSignUpDataValid(isOpenAuth))
                return;

            // The clone takes the typed values, leaving the stored Facebook details unchanged for
            // a retry after a failed sign-up.
            var customerDetails = isOpenAuth ? _openAuthCustomer.Clone() as CustomerDetailsMain : new CustomerDetailsMain();
            customerDetails.FirstName = _txtFirstName.Text.Trim();
            customerDetails.LastName = _txtLastName.Text.Trim();
            customerDetails.Email = _txtEmail.Text.Trim();
            customerDetails.ContactNumber = _txtContactNumber.Text.Trim();
            // The password is not trimmed, and is null in Facebook mode.
            string password = isOpenAuth ? null : _txtPassword.Text;
            // A blank promo code is sent as null; otherwise it is trimmed, so "  SPRING " becomes
            // "SPRING".
            string promoCode = string.IsNullOrWhiteSpace(_txtPromoCode.Text) ? null : _txtPromoCode.Text.Trim();

            _progressBar.Visibility = ViewStates.Visible;
            GlobalBookerModel.Instance.RegisterCustomer(customerDetails, password, promoCode,
                (success, message, customer, doVerify, verificationText, gatewaySettings, paymentMethods, updatePaymentMethod) => Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                    // A failure with no message from the service shows the server_error text
                    // instead.
                    if (!success)
                    {
                        MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.sign_up_failed),
                            string.IsNullOrWhiteSpace(message) ? Resources.GetString(Resource.String.server_error) : message, Activity);
                        return;
                    }

                    // The service's messages are shown first; then the SMS code, when it asks for
                    // one, and sign-in.
                    void Continue()
                    {
                        // doVerify leads to the SMS code screen, with the returned customer kept
                        // for a possible cancellation; otherwise sign-in follows at once.
                        if (doVerify)
                            VerifyCustomer(customerDetails, password, customer);
                        else
                            SignIn(customerDetails, password);
                    }

                    // Continue is handed to the success dialog, so the next step starts from the
                    // dialog rather than here.
                    if (!string.IsNullOrWhiteSpace(message))
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.sign_up_successful), message, Continue)
                            .Show(ParentFragmentManager, "Sign Up Message Dialog");
                    else
                        Continue();
                }));
        }

        /// <summary>
        /// Only the first failed check is shown.
        /// </summary>
        private bool IsSignUpDataValid(bool isOpenAuth)
        {
            // Checks run in a fixed order and stop at the first failure: a bad e-mail plus a short
            // password reports only the e-mail.
            string message = null;
            var validation = ValidationManager.Instance;

            // The first check takes the raw text (null becomes empty) and the later ones trimmed
            // text; the contact number must be both provided and valid, and both password checks
            // are skipped for Facebook sign-up.
            if (!validation.IsValidFirstName(_txtFirstName.Text ?? string.Empty))
                message = Resources.GetString(Resource.String.invalid_first_name);
            else if (!validation.IsValidFirstNameLength(_txtFirstName.Text.Trim()))
                message = Resources.GetString(Resource.String.long_first_name);
            else if (!validation.IsValidLastName(_txtLastName.Text?.Trim()))
                message = Resources.GetString(Resource.String.invalid_last_name);
            else if (!validation.IsValidLastNameLength(_txtLastName.Text.Trim()))
                message = Resources.GetString(Resource.String.long_last_name);
            else if (!validation.IsEmailValid(_txtEmail.Text?.Trim()))
                message = Resources.GetString(Resource.String.please_enter_a_valid_email_address);
            else if (!validation.IsMobileNumberProvided(_txtContactNumber.Text) || !validation.IsMobileNumberValid(_txtContactNumber.Text.Trim()))
                message = Resources.GetString(Resource.String.invalid_contact_number);
            else if (!isOpenAuth && !validation.IsPasswordValid(_txtPassword.Text))
                message = Resources.GetString(Resource.String.short_password);
            else if (!isOpenAuth && !validation.IsPasswordMatch(_txtPassword.Text, _txtPasswordConfirm.Text))
                message = Resources.GetString(Resource.String.password_do_not_match);

            if (message == null)
                return true;

            // One alert under the invalid_sign_up_details title carries the single message.
            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.invalid_sign_up_details), message, Activity);
            return false;
        }

        /// <summary>
        /// The SMS code screen: a verified customer is signed in; cancelling withdraws the
        /// registration.
        /// </summary>
        private void VerifyCustomer(CustomerDetailsMain customerDetails, string password, Customer customer)
        {
            // Captured once; the callbacks below use this reference rather than the fragment's
            // Activity.
            var activity = (AppCompatActivity)Activity;
            var smsFragment = new SMSVerificationFragment(customerDetails?.Email, Resources.GetString(Resource.String.signup_verification_code_title),
                (cancelled, fragment) => activity.RunOnUiThread(() =>
                {
                    // The code screen is removed before either outcome is handled.
                    FragmentsManager.Instance.RemoveFragment(activity, fragment);
                    if (!cancelled)
                    {
                        // A verified customer signs in with the same details and password that
                        // registered.
                        SignIn(customerDetails, password);
                        return;
                    }

                    // Cancelling withdraws the registration by e-mail and CustomerID (null without
                    // a customer); only a successful withdrawal shows an alert, and a failed one
                    // shows nothing.
                    GlobalBookerModel.Instance.CancelRegistration(customerDetails?.Email, customer?.CustomerID, isCancelled => activity.RunOnUiThread(() =>
                    {
                        if (isCancelled)
                            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.cancel_registration),
                                Resources.GetString(Resource.String.register_cancellation_success), activity);
                    }));
                }));

            // Pushed onto frameContainer above this fragment.
            FragmentsManager.Instance.AddFragment(activity, Resource.Id.frameContainer, smsFragment, true);
        }

        private void SignIn(CustomerDetailsMain customerDetails, string password)
        {
            _progressBar.Visibility = ViewStates.Visible;
            // IsOpenAuthCustomer picks the provider login, which sends no password, over the
            // e-mail and password login; both end in OnSignedIn.
            if (customerDetails.IsOpenAuthCustomer)
                GlobalBookerModel.Instance.OpenAuthLogin(customerDetails, null, false, false, (success, state, message) => OnSignedIn(state, message));
            else
                GlobalBookerModel.Instance.EmailLogin(customerDetails.Email, password, false, false, OnSignedIn);
        }

        /// <summary>
        /// Shared by both logins: LoggedIn goes home, any other state shows the message if there is
        /// one.
        /// </summary>
        private void OnSignedIn(LoginState state, string message)
        {
            Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Gone;
                if (state == LoginState.LoggedIn)
                    ContinueToHome();
                else if (!string.IsNullOrWhiteSpace(message))
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.login), message, Activity);
            });
        }

        /// <summary>
        /// Opens the home screen and closes the signed-out one, whose fragments leave the
        /// FragmentsManager. A split-payment link that came while signed out is joined now; the
        /// home screen prompts for it.
        /// </summary>
        private void ContinueToHome()
        {
            var activity = (AppCompatActivity)Activity;
            // Returns when the fragment is detached or the activity is already finishing, so a
            // late second completion opens no second home screen.
            if (activity == null || activity.IsFinishing)
                return;

            activity.StartActivity(new Intent(activity, typeof(HomeActivity)));

            string splitPaymentToken = GlobalBookerModel.Instance.DelayedSplitPaymentToken;
            // Cleared before it is submitted, so a stored token is joined at most once.
            GlobalBookerModel.Instance.DelayedSplitPaymentToken = null;
            if (!string.IsNullOrWhiteSpace(splitPaymentToken))
                GlobalBookerModel.Instance.SubmitSplitPaymentJoinBooking(splitPaymentToken, true);

            // The back stack is cleared before Finish, so the signed-out fragments leave
            // FragmentsManager along with their activity.
            FragmentsManager.Instance.ClearBackStack(activity);
            activity.Finish();
        }
    }
}
