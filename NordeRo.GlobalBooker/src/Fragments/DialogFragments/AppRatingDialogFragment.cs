/*
 * Shows a titled list of rating options and calls one of two callbacks depending on which item is
 * picked.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class AppRatingDialogFragment : DialogFragment
    {
        private readonly Action _addCommentsAction;
        private readonly Action _submitRatingAction;

        public AppRatingDialogFragment(Action addCommentsAction, Action submitRatingAction)
        {
            _addCommentsAction = addCommentsAction;
            _submitRatingAction = submitRatingAction;
        }

        #region Overrides

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);
            var dialog = builder.SetTitle(Resource.String.app_rating).SetItems(Resource.Array.rating_options_array,
                    (sender, args) =>
                    {
                        // Only index 0 is singled out for adding comments; every other item in the
                        // options array, however many there are, submits the rating.
                        if (args.Which == 0)
                            _addCommentsAction?.Invoke();
                        else
                            _submitRatingAction?.Invoke();
                    })
                .Create();

            // An outside tap closes the dialog without invoking either callback.
            dialog.SetCanceledOnTouchOutside(true);

            return dialog;
        }

        #endregion
    }
}
