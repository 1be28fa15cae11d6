// Stand-in for Google.Android.Material.BottomSheet BottomSheetDialogFragment and BottomSheetDialog
// (Material): a dialog fragment whose dialog is a bottom sheet, shown on top of the activity like
// any dialog (listed in the activity's ShownDialogs).
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;

namespace Google.Android.Material.BottomSheet
{
    public partial class BottomSheetDialogFragment : AppCompatDialogFragment
    {
        public BottomSheetDialogFragment()
        {
        }

        protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(RequireActivity());
    }

    public partial class BottomSheetDialog : AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context)
        {
        }
    }
}
