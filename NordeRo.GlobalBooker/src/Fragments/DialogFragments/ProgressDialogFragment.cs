/*
 * Shows the progress layout as a dialog that the user cannot dismiss. It has a transparent,
 * titleless window, so only the layout's content is visible. Closing it is left to whoever showed
 * it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class ProgressDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        public ProgressDialogFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ProgressDialogFragment, container, false);

            // Dialog can be null when the fragment is not shown as a dialog, so the window styling
            // is skipped then.
            if (Dialog?.Window != null)
            {
                Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            }

            return view;
        }

        /// <summary>
        /// Back presses and outside taps do nothing.
        /// </summary>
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
