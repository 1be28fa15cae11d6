// Stand-in for Android.Provider.ContactsContract and CallLog (Mono.Android): the contacts
// provider's address and column names, as the contacts query names them.
namespace Android.Provider
{
    public sealed partial class ContactsContract : Java.Lang.Object
    {
        public sealed partial class CommonDataKinds : Java.Lang.Object
        {
            public sealed partial class Phone : Java.Lang.Object
            {
                public const string Number = "data1";

                public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data/phones");

                public static partial class InterfaceConsts
                {
                    public const string DisplayNamePrimary = "display_name";
                    public const string HasPhoneNumber = "has_phone_number";
                    public const string Id = "_id";
                }
            }
        }
    }

    public partial class CallLog : Java.Lang.Object
    {
    }
}
