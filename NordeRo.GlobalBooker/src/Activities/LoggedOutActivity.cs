/*
 * Hosts the signed-out screen: OnCreate loads a StartupFragment into the frame container through
 * the shared FragmentsManager and sets up a side drawer whose about entry opens AboutActivity.
 * LoginWithFacebook registers a callback with the Facebook LoginManager and starts the login. The
 * result comes back through OnActivityResult, which must forward it to the stored callback
 * manager. On success, the Facebook profile and a Graph request for the email are combined into a
 * CustomerDetailsMain, which goes to GlobalBookerModel.OpenAuthLogin; its outcome reaches the
 * caller's callback. The drawer listener methods do nothing.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Helpers;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using static Xamarin.Facebook.GraphRequest;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using System;

namespace NordeRo.GlobalBooker.Activities
{
    [Activity(Label = ""
        , Theme = "@style/AppTheme"
        , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoggedOutActivity : AppCompatActivity, DrawerLayout.IDrawerListener,
            NavigationView.IOnNavigationItemSelectedListener
    {
        private DrawerLayout _drawerLayout;
        private NavigationView _navigationView;
        private IMenuItem _aboutMenuItem;
        /// <summary>
        /// Created anew by each LoginWithFacebook call; while it is null, OnActivityResult skips
        /// forwarding.
        /// </summary>
        private ICallbackManager _callbackManager;
        /// <summary>
        /// Set by a successful login and read by ProcessFacebookLoginResult for the access token,
        /// so that method can only run after a success.
        /// </summary>
        private LoginResult _loginResult;
        /// <summary>
        /// Only assigned when the profile was not yet loaded at login success; it waits for the
        /// first profile change.
        /// </summary>
        private CustomProfileTracker _profileTracker;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LoggedOutActivity);
            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.navDrawer);
            _drawerLayout.AddDrawerListener(this);
            _navigationView = FindViewById<NavigationView>(Resource.Id.navigation);
            _navigationView.SetNavigationItemSelectedListener(this);

            FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new StartupFragment());
            SetupDrawer();
        }

        protected override void OnDestroy()
        {
            // Clears this activity's entries in the shared fragment manager before the activity
            // goes away.
            FragmentsManager.Instance.ClearBackStack(this);
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    {
                        // The toolbar home button opens the drawer here instead of navigating up;
                        // the base handler still runs afterwards.
                        _drawerLayout.OpenDrawer(GravityCompat.Start);

                        break;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            var currentfragment = SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);
            // A fragment implementing IBackButton handles back itself; pending transactions are
            // executed at once so any fragment change it queued is applied before returning.
            if (currentfragment is IBackButton fragment)
            {
                fragment.OnBackButtonClick();
                SupportFragmentManager.ExecutePendingTransactions();
                return;
            }
            // When FragmentsManager reports zero entries, the press is not passed to the base
            // class; only the back stack is cleared.
            if (FragmentsManager.Instance.BackStackCount(this) == 0)
            {
                ClearBackStack();
            }
            else base.OnBackPressed();
        }

        public void ClearBackStack()
        {
            FragmentsManager.Instance.ClearBackStack(this);
        }
        private void SetupDrawer()
        {

            _aboutMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_about);
            // Draws the about icon as a 40 by 40 bitmap in the menu icon color read from
            // resources.
            _aboutMenuItem.SetIcon(new BitmapDrawable(Resources, CustomControl.AppStyle.ImageOfAboutMenuIcon(new RectF(0, 0, 40, 40), (int)Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));

            // Mutate gives this icon its own drawable state, so the color filter applied next does
            // not change other drawables sharing that state.
            Drawable wrapDrawable = _aboutMenuItem.Icon.Mutate();
            wrapDrawable?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));

            UpdateMenuTitleColor(_aboutMenuItem);

            InvalidateOptionsMenu();
        }

        private void UpdateMenuTitleColor(IMenuItem menuItem)
        {
            var spanString = new SpannableString(menuItem.TitleFormatted);
            // The span runs from 0 to the title's length, so the whole title takes the menu text
            // color.
            spanString.SetSpan(new ForegroundColorSpan(Color.ParseColor(Resources.GetString(Resource.String.menuItemTextColor))), 0, spanString.Length(), SpanTypes.ExclusiveExclusive);
            menuItem.SetTitle(spanString);
        }

        public void OnDrawerClosed(View drawerView)
        {
            return;
        }

        public void OnDrawerOpened(View drawerView)
        {
            return;
        }

        public void OnDrawerSlide(View drawerView, float slideOffset)
        {
            return;
        }

        public void OnDrawerStateChanged(int newState)
        {
            return;
        }

        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            // Unchecking the item and returning false both keep the drawer from showing the entry
            // as selected.
            menuItem.SetChecked(false);

            if (menuItem == _aboutMenuItem)
            {
                StartActivity(new Intent(this, typeof(AboutActivity)));
            }

            // The drawer closes for every item, including ones with no action here.
            _drawerLayout.CloseDrawers();
            return false;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Facebook login results arrive as an activity result; passing them to the callback
            // manager is what triggers the FacebookCallback handlers.
            _callbackManager?.OnActivityResult(requestCode, (int)resultCode, data);
        }

        /// <summary>
        /// Signs in with Facebook for the signed-out screen. Once Facebook has signed the user in,
        /// the profile (at once, or when Facebook reports it) goes to ProcessFacebookLoginResult,
        /// which signs in to the booking service. Cancel reports (false, LoggedOut, null, true,
        /// null); a Facebook error reports its message with false.
        /// </summary>
        public void LoginWithFacebook(Action<bool, LoginState, string, bool, CustomerDetailsMain> callbackAction)
        {
            // A fresh callback manager per call, kept in a field so OnActivityResult can reach it.
            _callbackManager = CallbackManagerFactory.Create();
            LoginManager.Instance.RegisterCallback(_callbackManager, new FacebookCallback<LoginResult>
            {
                HandleSuccess = loginResult =>
                {
                    _loginResult = loginResult;
                    // Right after login the current profile can still be null; in that case the
                    // tracker runs the same processing on the first profile change.
                    if (Profile.CurrentProfile != null)
                        ProcessFacebookLoginResult(Profile.CurrentProfile, callbackAction);
                    else
                        _profileTracker = new CustomProfileTracker
                        {
                            HandleCurrentProfileChanged = (oldProfile, currentProfile) => ProcessFacebookLoginResult(currentProfile, callbackAction)
                        };
                },
                HandleCancel = () => callbackAction?.Invoke(false, LoginState.LoggedOut, null, true, null),
                HandleError = error => callbackAction?.Invoke(false, LoginState.LoggedOut, Resources.GetString(Resource.String.facebook_login_failed), false, null)
            });

            // Requests the public profile and email read permissions; the outcome arrives through
            // OnActivityResult.
            LoginManager.Instance.LogInWithReadPermissions(this, new[] { "public_profile", "email" });
        }

        private void ProcessFacebookLoginResult(Profile profile, Action<bool, LoginState, string, bool, CustomerDetailsMain> callbackAction)
        {
            GraphCallback graphCallback = new GraphCallback();

            graphCallback.RequestCompleted += (object s, GraphResponseEventArgs resp) =>
            {

                string email;

                try
                {
                    // OptString returns the empty default when the field is absent, and the catch
                    // covers a response without a JSON object, so a missing email yields an empty
                    // string instead of aborting the login.
                    email = resp.Response.JSONObject.OptString("email", String.Empty);
                }
                catch (Exception)
                {
                    email = String.Empty;
                }

                // Names and id come from the Facebook profile; only the email comes from the Graph
                // response.
                CustomerDetailsMain customerDetails = new CustomerDetailsMain
                {
                    Email = email,
                    OAuthProviderType = OAuthProviderType.Facebook,
                    FirstName = profile.FirstName,
                    LastName = profile.LastName,
                    OAuthProviderUserID = profile.Id,
                    IsOpenAuthCustomer = true
                };

                // OpenAuthLogin reports three values; the wrapper adds false for the cancel flag
                // plus the built details, giving the caller the same five-value shape as the
                // cancel and error paths.
                GlobalBookerModel.Instance.OpenAuthLogin(customerDetails, null, true, false, ((bool success, LoginState state, string message) =>
                {
                    callbackAction?.Invoke(success, state, message, false, customerDetails);
                }));
            };

            Bundle facebookParameters = new Bundle();
            // Limits the /me response to these fields.
            facebookParameters.PutString("fields", "first_name,last_name,id, email");

            GraphRequest request = GraphRequest.NewMeRequest(_loginResult.AccessToken, graphCallback);
            request.Parameters = facebookParameters;
            // Runs asynchronously; the RequestCompleted handler above fires when the Graph
            // callback completes.
            request.ExecuteAsync();
        }

        /// <summary>
        /// Adapts the Java IFacebookCallback interface to settable C# delegates; an unset delegate
        /// means that outcome is ignored.
        /// </summary>
        private class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
        {
            public Action HandleCancel { get; set; }
            public Action<FacebookException> HandleError { get; set; }
            public Action<TResult> HandleSuccess { get; set; }

            public void OnCancel()
            {
                HandleCancel?.Invoke();
            }

            public void OnError(FacebookException error)
            {
                HandleError?.Invoke(error);
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                // JavaCast converts the Java result to TResult, which is why TResult is
                // constrained to Java.Lang.Object.
                HandleSuccess?.Invoke(result.JavaCast<TResult>());
            }
        }

        private class CustomProfileTracker : ProfileTracker
        {
            public delegate void CurrentProfileChangedDelegate(Profile oldProfile, Profile currentProfile);

            public CurrentProfileChangedDelegate HandleCurrentProfileChanged { get; set; }

            protected override void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile)
            {
                // Tracking stops before the handler runs, so each tracker reports at most one
                // profile change.
                this.StopTracking();

                HandleCurrentProfileChanged?.Invoke(oldProfile, currentProfile);
            }
        }

        private class GraphCallback : Java.Lang.Object, IGraphJSONObjectCallback
        {
            /// <summary>
            /// The empty default delegate lets the event be raised without a null check.
            /// </summary>
            public event EventHandler<GraphResponseEventArgs> RequestCompleted = delegate { };

            public void OnCompleted(Org.Json.JSONObject p0, GraphResponse response)
            {
                // The JSON argument is not passed on; subscribers read it from the response's
                // JSONObject.
                RequestCompleted(this, new GraphResponseEventArgs(response));
            }
        }

        public class GraphResponseEventArgs : EventArgs
        {
            public GraphResponseEventArgs(GraphResponse response)
            {
                Response = response;
            }

            public GraphResponse Response { get; }
        }
    }
}
