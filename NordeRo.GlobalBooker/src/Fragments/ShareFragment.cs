/*
 * Fills the Share screen from GlobalBookerModel.Instance.ShareSettings, read once when the view is
 * built and captured by every click handler, so later changes to the settings are not seen. E-mail
 * and text message use ActionSendto with a bare mailto: or smsto: address, leaving the recipient
 * to the user. Facebook and Twitter both go through ShareText, a generic plain-text ActionSend.
 * Every read uses ?., so with no settings the texts and extras are null.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Color = Android.Graphics.Color;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// The Share screen of ShareActivity: shares the app by e-mail, text message, Facebook or
    /// Twitter (through the apps that take each) with the texts of the host's share settings
    /// (GlobalBookerModel.ShareSettings); the Facebook and Twitter shares carry the app links page.
    /// </summary>
    public class ShareFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ShareFragment, null);

            // The up button reaches ShareActivity.OnOptionsItemSelected, which closes the screen.
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);
            // A 75 by 75 home-menu icon in menuIconColor replaces the default up arrow.
            var image = CustomControl.AppStyle.ImageOfHomeMenuIcon(new Android.Graphics.RectF(0, 0, 75, 75), (int)Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            actionBar.SetHomeAsUpIndicator(new Android.Graphics.Drawables.BitmapDrawable(Resources, image));

            // Read once here; the handlers below keep this reference.
            var settings = GlobalBookerModel.Instance.ShareSettings;

            view.FindViewById<TextView>(Resource.Id.tvShareHeading).Text = settings?.ShareTextTitle;
            view.FindViewById<TextView>(Resource.Id.tvShareDetails).Text = settings?.ShareTextBody;
            var tvSharePromocode = view.FindViewById<TextView>(Resource.Id.tvSharePromocode);
            tvSharePromocode.Text = settings?.SharePromoCode;
            // The promo code row is hidden when the code is null, empty or whitespace.
            tvSharePromocode.Visibility = string.IsNullOrWhiteSpace(settings?.SharePromoCode) ? ViewStates.Gone : ViewStates.Visible;

            view.FindViewById(Resource.Id.emailShareView).Click += (sender, args) =>
                StartActivity(new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:"))
                    .PutExtra(Intent.ExtraSubject, settings?.ShareTextTitle)
                    .PutExtra(Intent.ExtraText, settings?.EmailText));

            view.FindViewById(Resource.Id.messageShareView).Click += (sender, args) =>
            {
                try
                {
                    // The message text travels in the "sms_body" extra; the smsto: address names
                    // no number.
                    StartActivity(new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("smsto:"))
                        .PutExtra("sms_body", settings?.SMSText));
                }
                catch (Exception)
                {
                    // Any exception from starting the messaging app, such as none being installed,
                    // shows this alert.
                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.share), Resources.GetString(Resource.String.unable_to_message), Activity);
                }
            };

            // Facebook and Twitter share the same helper and differ only in their text.
            view.FindViewById(Resource.Id.facebookShareView).Click += (sender, args) => ShareText(settings?.FaceBookText, settings);
            view.FindViewById(Resource.Id.twitterShareView).Click += (sender, args) => ShareText(settings?.TwitterText, settings);

            return view;
        }

        /// <summary>
        /// A plain-text share with the app links page after the text.
        /// </summary>
        private void ShareText(string text, ShareAppSettings settings)
        {
            // Example: text "Book with us" and link L give "Book with us L"; a blank link sends
            // the text alone, and null text with a link gives " L", as null concatenates as empty.
            string link = settings?.AppLinksPageUrl;
            StartActivity(new Intent(Intent.ActionSend)
                .SetType("text/plain")
                .PutExtra(Intent.ExtraSubject, settings?.ShareTextTitle)
                .PutExtra(Intent.ExtraText, string.IsNullOrWhiteSpace(link) ? text : text + " " + link));
        }
    }
}
