// Stand-in for Android.Content.ContentResolver (Mono.Android): queries the device's content
// providers. The phone's contacts come from the setting DEVICE_CONTACTS ("name:number;…", an
// environment variable, read at each query); other providers have no data, so a query answers an
// empty cursor with the asked columns.
using System;
using System.Linq;
using Android.Provider;

namespace Android.Content
{
    public partial class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var cursor = new Android.Database.MatrixCursor(projection ?? new string[0]);
            if (uri?.ToString() != ContactsContract.CommonDataKinds.Phone.ContentUri.ToString()) return cursor;
            var contacts = (Environment.GetEnvironmentVariable("DEVICE_CONTACTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select((entry, i) => (Id: (i + 1).ToString(), Name: entry.Split(':')[0].Trim(), Number: entry.Contains(':') ? entry.Substring(entry.IndexOf(':') + 1).Trim() : ""))
                .OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase);
            foreach (var contact in contacts)
                cursor.AddRow((projection ?? new string[0]).Select(column => (object)(column == ContactsContract.CommonDataKinds.Phone.Number ? contact.Number
                    : column == ContactsContract.CommonDataKinds.Phone.InterfaceConsts.DisplayNamePrimary ? contact.Name
                    : column == ContactsContract.CommonDataKinds.Phone.InterfaceConsts.HasPhoneNumber ? (contact.Number.Length > 0 ? "1" : "0")
                    : column == ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Id ? contact.Id : null)).ToArray());
            return cursor;
        }
    }
}
