/*
 * Reads the device's phone-number contacts into a list of Contact models when the shared instance
 * is first built. The constructor queries the phone data table through a CursorLoader, sorted by
 * display name regardless of case. It keeps only rows flagged as having a phone number. Errors
 * while querying or closing are logged rather than thrown, so ContactsList is non-null but may be
 * partial or empty.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Database;
using Android.Provider;
using AndroidX.Loader.Content;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Managers
{
    public class ContactsManager
    {
        #region singleton

        /// <summary>
        /// Lazy in its default mode builds the instance once, on the first read of Instance, even
        /// when threads race; the contacts query runs at that moment.
        /// </summary>
        static readonly Lazy<ContactsManager> Lazy =
            new Lazy<ContactsManager>(() => new ContactsManager());

        public static ContactsManager Instance => ContactsManager.Lazy.Value;

        #endregion

        #region constructor

        public ContactsManager()
        {
            this.ContactsList = new List<Contact>();

            Android.Net.Uri contactsUri = ContactsContract.CommonDataKinds.Phone.ContentUri;
            // The loop below reads projection[0] to [3] by position, so reordering these columns
            // changes which value lands in each Contact field.
            string[] projection = new string[]
                {ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Id,
                    ContactsContract.CommonDataKinds.Phone.Number,
                    ContactsContract.CommonDataKinds.Phone.InterfaceConsts.DisplayNamePrimary,
                    ContactsContract.CommonDataKinds.Phone.InterfaceConsts.HasPhoneNumber};

            ICursor cursor = null;
            try
            {
                var loader = new CursorLoader(
                    Application.Context,
                    contactsUri,
                    projection,
                    null,
                    null,
                    ContactsContract.CommonDataKinds.Phone.InterfaceConsts.DisplayNamePrimary + " COLLATE NOCASE ASC");
                // LoadInBackground is called directly, so the query runs on the calling thread and
                // blocks it.
                cursor = (ICursor)loader.LoadInBackground();

                if (cursor.MoveToFirst())
                {
                    do
                    {
                        // Rows whose has-phone-number value is anything but exactly "1" are
                        // skipped; continue inside a do-while jumps to the MoveToNext condition,
                        // so the walk goes on.
                        if (string.CompareOrdinal(
                                cursor.GetString(cursor.GetColumnIndex(projection[3])),
                                "1") != 0)
                            continue;

                        this.ContactsList.Add(new Models.Contact
                        {
                            Identifier = cursor.GetString(cursor.GetColumnIndex(projection[0])),
                            PhoneNumber = cursor.GetString(cursor.GetColumnIndex(projection[1])),
                            Name = cursor.GetString(cursor.GetColumnIndex(projection[2]))
                        });
                    } while (cursor.MoveToNext());
                }
            }
            catch (Exception ex)
            {
                // Contacts added before the failure stay in the list.
                GlobalBookerModel.Instance.LogMessage(
                    "ContactsManager :" + ex.StackTrace, 
                    LogType.Error);
            }
            finally
            {
                try
                {
                    cursor?.Close();
                }
                catch (Exception ex)
                {
                    GlobalBookerModel.Instance.LogMessage(
                        "ContactsManager Cursor: " + ex.StackTrace, 
                        LogType.Error);
                }
            }
        }

        #endregion

        public List<Contact> ContactsList { get; }
    }
}
