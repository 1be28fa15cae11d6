/*
 * Shows the disclaimer text from the app configuration in a standard alert. When OK is pressed,
 * that text is saved with its data stamp under the Disclaimer storage key. Closing the dialog with
 * an outside tap saves nothing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class DisclaimerDialogFragment : DialogFragment
    {
        #region Overrides
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);


            var dialog = builder.SetMessage(GlobalBookerModel.Instance?.AppConfiguration?.Disclaimer).SetTitle(Resource.String.disclaimer)
                .SetPositiveButton(Android.Resource.String.Ok,
                    delegate
                    {
                        // The stored record copies the same configuration values shown in the
                        // message; if the model or its configuration is null, both fields are
                        // stored as null.
                        LORRIRIAStorageManager.Instance.Set(StorageKeys.Disclaimer, new Disclaimer
                        {
                            Data = GlobalBookerModel.Instance?.AppConfiguration?.Disclaimer,
                            DataStamp = GlobalBookerModel.Instance?.AppConfiguration?.DisclaimerDataStamp

                        }, false);

                        Dismiss();
                    }).Create();

            dialog.SetCanceledOnTouchOutside(true);

            return dialog;
        }
        #endregion
    }
}
