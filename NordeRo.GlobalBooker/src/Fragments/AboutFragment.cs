/*
 * Builds the About screen's view. It sets up the toolbar with a drawn menu icon as the up
 * indicator, gives each label and its icon the same click action, and fills in the version line.
 * The actions use the app configuration captured when the view is made, opening addresses through
 * Android view intents and showing text in dialogs.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The About screen of AboutActivity: the terms and conditions and the privacy policy of the
    /// app configuration, its disclaimer, rating the app in the store, and the app's version.
    /// </summary>
    public class AboutFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent, so the layout's root parameters are not applied against
            // the container.
            var view = inflater.Inflate(Resource.Layout.AboutFragment, null);

            // The up button reaches AboutActivity.OnOptionsItemSelected, which closes the screen.
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            // The toolbar may be absent from the layout, hence the null-conditional call.
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);
            // The icon is drawn at 75 by 75 in the colour parsed from the menuIconColor string,
            // and replaces the default up arrow.
            var image = CustomControl.AppStyle.ImageOfHomeMenuIcon(new Android.Graphics.RectF(0, 0, 75, 75), (int)Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            actionBar.SetHomeAsUpIndicator(new Android.Graphics.Drawables.BitmapDrawable(Resources, image));

            // Captured once, so the click actions keep using this configuration until the view is
            // created again.
            var configuration = GlobalBookerModel.Instance.AppConfiguration;

            // The terms open at their address when there is one, else their text is shown.
            OnClick(view, Resource.Id.tvTermsNConditions, Resource.Id.termsNConditionsIcon, () =>
            {
                if (!string.IsNullOrWhiteSpace(configuration?.TermsAndConditionsUrl))
                    OpenUrl(configuration.TermsAndConditionsUrl);
                else if (!string.IsNullOrWhiteSpace(configuration?.TermsAndConditions))
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.terms_and_conditions), configuration.TermsAndConditions, Activity, true);
            });

            // Unlike the terms, the privacy policy has no text fallback; without an address the
            // click does nothing.
            OnClick(view, Resource.Id.tvPrivacyPolicy, Resource.Id.privacyPolicyIcon, () =>
            {
                if (!string.IsNullOrWhiteSpace(configuration?.PrivacyPolicyUrl))
                    OpenUrl(configuration.PrivacyPolicyUrl);
            });

            OnClick(view, Resource.Id.tvDisclaimer, Resource.Id.disclaimerIcon, () =>
            {
                // The configured text is only checked for presence here; the dialog is made
                // without it.
                if (!string.IsNullOrWhiteSpace(configuration?.Disclaimer))
                    new DisclaimerDialogFragment().Show(ParentFragmentManager, "Disclaimer Dialog");
            });

            // The market: scheme asks the store app for this package's listing.
            OnClick(view, Resource.Id.tvRateApp, Resource.Id.rateAppIcon, () =>
                OpenUrl("market://details?id=" + Xamarin.Essentials.AppInfo.PackageName));

            // The version label followed by a space and the version string.
            view.FindViewById<TextView>(Resource.Id.tvVersion).Text =
                Resources.GetString(Resource.String.version) + " " + Xamarin.Essentials.AppInfo.VersionString;

            return view;
        }

        /// <summary>
        /// Both ids must exist in the layout, since the results of FindViewById are used without a
        /// null check.
        /// </summary>
        private static void OnClick(View view, int labelId, int iconId, System.Action action)
        {
            view.FindViewById(labelId).Click += (sender, args) => action();
            view.FindViewById(iconId).Click += (sender, args) => action();
        }

        /// <summary>
        /// Hands the address to whichever app handles a view intent for it.
        /// </summary>
        private void OpenUrl(string url)
        {
            StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }
    }
}
