/*
 * Shows modal Android alert dialogs through one shared instance: a single-button alert, a
 * two-button prompt, and a two-button prompt of which only one copy may be open at a time. Each
 * dialog ignores Back and taps outside it, so the user can close it only through its buttons. With
 * isHtmlContent, the body is converted through Utils.FromHtml and, once the dialog is shown, its
 * message view is set to follow links when tapped.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using NordeRo.GlobalBooker.Utils;

namespace NordeRo.GlobalBooker.Managers
{
	public class MessageDisplayManager
	{
		#region ctor

		public MessageDisplayManager()
		{
		}

		#endregion

		static readonly Lazy<MessageDisplayManager> Lazy = new Lazy<MessageDisplayManager>(() => new MessageDisplayManager());

		public static MessageDisplayManager Instance => Lazy.Value;

        public void DisplayAlertBox(string header, string body, Context context, bool isHtmlContent = false, EventHandler<DialogClickEventArgs> okHandler = null)
		{
			AlertDialog.Builder dlg = new AlertDialog.Builder(context);

			// When okHandler is null an empty handler is used in its place; the tap still closes
			// the dialog.
			dlg.SetPositiveButton("OK", okHandler ?? ((object s, DialogClickEventArgs e) => { }));
			dlg.SetTitle(header);
            if (isHtmlContent == true)
            {
                dlg.SetMessage(Utils.Utils.Instance.FromHtml(body));
            }
            else
            {
                dlg.SetMessage(body);
            }
			dlg.SetCancelable(false);

            var alert = dlg.Create();
            alert.SetCanceledOnTouchOutside(false);
            alert.Show();

            // The message TextView is looked up only after Show, once the dialog has built its
            // content; LinkMovementMethod makes links in the HTML body respond to taps. If the
            // view is not found, the links stay inert.
            if (isHtmlContent == true)
            {
                TextView textView = alert.FindViewById<TextView>(Android.Resource.Id.Message);
                if (textView == null)
                    return;
                textView.MovementMethod = LinkMovementMethod.Instance;
            }
        }

        /// <summary>
        /// Same layout as DisplayAlertBox but with a second button; both handlers are passed
        /// straight to the builder.
        /// </summary>
        public void DisplayPromptBox(string header, string body, Activity context, EventHandler<DialogClickEventArgs> okHandler, EventHandler<DialogClickEventArgs> cancelHandler, string okText = "OK", string cancelText = "Cancel", bool isHtmlContent = false)
        {
            AlertDialog.Builder dlg = new AlertDialog.Builder(context);
            dlg.SetPositiveButton(okText, okHandler);
            dlg.SetNegativeButton(cancelText, cancelHandler);
            
            dlg.SetTitle(header);
            if (isHtmlContent == true)
            {
                dlg.SetMessage(Utils.Utils.Instance.FromHtml(body));
            }
            else
            {
                dlg.SetMessage(body);
            }
            dlg.SetCancelable(false);
            
            var alert = dlg.Create();
            alert.SetCanceledOnTouchOutside(false);
            alert.Show();

            if (isHtmlContent == true)
            {
                TextView textView = alert.FindViewById<TextView>(Android.Resource.Id.Message);
                if (textView == null)
                    return;
                textView.MovementMethod = LinkMovementMethod.Instance;
            }
        }

        /// <summary>
        /// Holds the open wide-pickup dialog; while it is non-null, further
        /// DisplayWidePickupPromptBox calls do nothing.
        /// </summary>
        AlertDialog _widePickupDialog;

        /// <summary>
        /// Tapping either button closes the dialog but leaves _widePickupDialog set, so
        /// HideWidePickupPromptBox must run before another wide-pickup prompt can be shown.
        /// </summary>
        public void DisplayWidePickupPromptBox(string header, string body, Activity context, EventHandler<DialogClickEventArgs> okHandler, EventHandler<DialogClickEventArgs> cancelHandler, string okText = "OK", string cancelText = "Cancel", bool isHtmlContent = false)
        {
            if (_widePickupDialog != null)
                return;

            AlertDialog.Builder dlg = new AlertDialog.Builder(context);

            dlg.SetPositiveButton(okText, okHandler);
            dlg.SetNegativeButton(cancelText, cancelHandler);

            dlg.SetTitle(header);
            if (isHtmlContent == true)
            {
                dlg.SetMessage(Utils.Utils.Instance.FromHtml(body));
            }
            else
            {
                dlg.SetMessage(body);
            }
            dlg.SetCancelable(false);
            _widePickupDialog = dlg.Create();
            _widePickupDialog.SetCanceledOnTouchOutside(false);
            _widePickupDialog.Show();

            if (isHtmlContent == true)
            {
                TextView textView = _widePickupDialog.FindViewById<TextView>(Android.Resource.Id.Message);
                if (textView == null)
                    return;
                textView.MovementMethod = LinkMovementMethod.Instance;
            }
        }

        /// <summary>
        /// Dismisses the recorded dialog if there is one and clears the field, which lets the next
        /// DisplayWidePickupPromptBox show again; with no dialog recorded it only clears the field.
        /// </summary>
        public void HideWidePickupPromptBox()
        {
            _widePickupDialog?.Dismiss();
            _widePickupDialog = null;
        }
    }
}
