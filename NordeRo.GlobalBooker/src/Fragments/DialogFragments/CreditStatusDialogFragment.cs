/*
 * Displays a credit status string supplied by the caller in a standard alert with a fixed title
 * and an OK button that dismisses the fragment.
 */
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class CreditStatusDialogFragment : DialogFragment
    {
        private readonly string _paybackCreditStatus;

        public CreditStatusDialogFragment(string paybackCreditStatus)
        {
            _paybackCreditStatus = paybackCreditStatus;
        }

        #region Overrides
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);
            var dialog = builder.SetMessage(_paybackCreditStatus).SetTitle(Resource.String.credit_status)
                .SetPositiveButton(Android.Resource.String.Ok, delegate { Dismiss(); })
                .Create();

            // An outside tap also closes it; there is no callback, so both ways of closing end the
            // same.
            dialog.SetCanceledOnTouchOutside(true);

            return dialog;
        }
        #endregion
    }
}
