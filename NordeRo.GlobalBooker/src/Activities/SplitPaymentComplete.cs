/*
 * Forwards the split-payment-complete event of eleven activities to one shared method, each
 * activity's handler being a single line that passes itself and the message on. Show hops to the
 * UI thread and, if the activity is still usable, opens the alert dialog with the message's title
 * and detail.
 */
using AndroidX.AppCompat.App;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Activities
{
    /// <summary>
    /// The handler that every activity subscribes to GlobalBookerModel.OnSplitPaymentBookingComplete
    /// while it is shown: the finished split payment's title and detail in the app's alert dialog.
    /// The event may come off the UI thread, so the dialog is shown on it.
    /// </summary>
    internal static class SplitPaymentComplete
    {
        /// <summary>
        /// The activity is both the thread to run on and the owner of the fragment manager that
        /// hosts the dialog.
        /// </summary>
        internal static void Show(AppCompatActivity activity, SplitPaymentMessage message)
        {
            // RunOnUiThread runs the action at once when already on the UI thread, else queues it,
            // so Show returns without waiting for the dialog.
            activity.RunOnUiThread(() =>
            {
                // Checked inside the queued action because the activity may begin finishing
                // between the event and this callback; a null message leaves nothing to show.
                if (activity.IsFinishing || message == null)
                    return;

                // A new dialog is made on each call, so two completions arriving together show two
                // dialogs under the same tag.
                new LORRIRIAAlertDialogFragment(message.Title, message.Detail).Show(activity.SupportFragmentManager, "Split Payment Complete Dialog");
            });
        }
    }

    public partial class AboutActivity
    {
        /// <summary>
        /// Same forwarder as in every activity listed here; each needs its own copy because the
        /// handler is a private member of its partial class.
        /// </summary>
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class BookingStatusActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class BookingsActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class FavouritesActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class HomeActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class ParentTrackerActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class ProfileActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class PromoCodesActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class RidePayActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class SettingsActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }

    public partial class ShareActivity
    {
        private void InstanceOnOnSplitPaymentBookingComplete(object sender, SplitPaymentMessage message) => SplitPaymentComplete.Show(this, message);
    }
}
