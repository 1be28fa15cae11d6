// Stand-in for Android.Content.ContentResolver (Mono.Android): queries the device's content
// providers. The stand-in device has no contacts or other provider data, so a query answers an
// empty cursor with the asked columns.
namespace Android.Content
{
    public partial class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return new Android.Database.MatrixCursor(projection ?? new string[0]);
        }
    }
}
