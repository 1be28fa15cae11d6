/*
 * Shows a list of contacts, each with a checkbox, and lets the user filter it by name and toggle a
 * contact's selection. SetFilterText switches between the full list and a filtered copy, and
 * ItemCount, OnBindViewHolder, OnCreateViewHolder and OnClick all read whichever list the shared
 * _showFilteredContacts flag chooses. GetItemViewType returns the position itself, so every row
 * gets its own view type, and OnCreateViewHolder uses that type as an index into the active list.
 * Clicks reach OnClick through ContactsViewHolder.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;
using System;
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.Adapters
{
    public class ContactsListAdapter : RecyclerView.Adapter
    {
        readonly List<Contact> _contacts;
        List<Contact> _filteredContacts;
        /// <summary>
        /// True only while a non-blank filter is active; it decides which list every index lookup
        /// uses.
        /// </summary>
        bool _showFilteredContacts;

        public ContactsListAdapter( List<Contact> contacts)
        {
            _contacts = contacts;
            _filteredContacts = contacts;
        }

        public void SetFilterText(string filterText)
        {
            // A null, empty or whitespace-only filter clears filtering and shows the full list
            // again.
            if (!string.IsNullOrWhiteSpace(filterText))
            {
                _showFilteredContacts = true;
                // Matching ignores case because both sides are upper-cased, so "an" matches
                // "Joanna". Contacts with a null name drop out because of the "== true" test.
                _filteredContacts = _contacts?.FindAll(contact => contact?.Name?.ToUpper().Contains(filterText.ToUpper()) == true);
            }
            else
            {
                _showFilteredContacts = false;
                _filteredContacts = _contacts;
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is ContactsViewHolder viewHolder)) return;

            // The checkbox is set from the model's IsSelected on every bind, so the state stored
            // by OnClick survives when the row is recycled.
            var contact = !_showFilteredContacts ? _contacts?.ElementAt(position) : _filteredContacts?.ElementAt(position);
            if (contact != null)
            {
                viewHolder.LblTitle.Text = contact.Name;
                viewHolder.LblSubTitle.Text = contact.PhoneNumber;
                viewHolder.ChkRemark.Checked = contact.IsSelected;
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ContactDetailsItemLayout, parent, false);

            // viewType equals the position here, because GetItemViewType returns the position
            // unchanged.
            var contact = !_showFilteredContacts ? _contacts?.ElementAt(viewType) : _filteredContacts?.ElementAt(viewType);
            return new ContactsViewHolder(view, contact, OnClick);
        }

        public override int ItemCount => !_showFilteredContacts ? _contacts?.Count ?? 0 : _filteredContacts?.Count ?? 0;

        public override int GetItemViewType(int position)
        {
            return position;
        }

        void OnClick(int position, CheckBox checkBox)
        {
            var contact = !_showFilteredContacts ? _contacts?.ElementAt(position) : _filteredContacts?.ElementAt(position);
            // Toggles the box, then copies the new state into the contact so that a later bind
            // shows the same value.
            checkBox.Checked = !checkBox.Checked;
            contact.IsSelected = checkBox.Checked;

        }
    }

}
