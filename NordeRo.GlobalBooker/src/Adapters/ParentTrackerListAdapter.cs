/*
 * Shows up to three groups of tracker contacts in one RecyclerView list: added contacts under a
 * header, new contacts under a header, then manual contacts without a header. Edits to manual
 * contacts are written back into their list. UpdateAllIndex turns the list sizes into cached
 * header positions and counts. ItemCount, view creation, binding, GetItem and CanDelete all map a
 * row position to a group through those cached values. Because every position is its own view
 * type, OnCreateViewHolder can pick the layout from the position alone. With headers off, only the
 * added contacts are shown, one per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class ParentTrackerListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private readonly List<TrackLorlaZaData> _addTrackerContacts;
        private readonly List<TrackLorlaZaData> _newTrackerContacts;
        private readonly List<TrackLorlaZaData> _manualTrackerContacts;
        private readonly bool _showHeaders;

        /// <summary>
        /// These cached layout values change only in UpdateAllIndex; -1 means the header or group
        /// is absent.
        /// </summary>
        private int _addedTrackerContactsHeaderIndex = -1;
        private int _addedTrackerContactsCount = 0;
        private int _newTrackerContactsHeaderIndex = -1;
        private int _newTrackerContactsCount = 0;
        private int _manualTrackerContactsCount = 0;
        private int _manualTrackerContactsIndex = -1;
        private readonly bool _canRemoveTrackerContact;

        public ParentTrackerListAdapter(List<TrackLorlaZaData> addTrackerContacts, List<TrackLorlaZaData> newTrackerContacts, List<TrackLorlaZaData> manualTrackerContact, bool showHeaders, bool canRemoveTracker)
        {
            _addTrackerContacts = addTrackerContacts;
            _newTrackerContacts = newTrackerContacts;
            _manualTrackerContacts = manualTrackerContact;
            _showHeaders = showHeaders;
            _canRemoveTrackerContact = canRemoveTracker;

            // The cached values reflect the lists only as of this call, so later changes to the
            // lists need another UpdateAllIndex call.
            UpdateAllIndex();
        }

        /// <summary>
        /// True only for rows holding added contacts (positions 1 up to the added count), when
        /// removal is allowed and the added header exists. With headers off that header index stays
        /// -1, so nothing can be deleted.
        /// </summary>
        public bool CanDelete(int position)
        {
            return _canRemoveTrackerContact && _addedTrackerContactsHeaderIndex >= 0 && position > 0 && position <= _addedTrackerContactsCount;
        }

        public void UpdateAllIndex()
        {
            // Example with 2 added, 3 new and 1 manual contact: added header 0, added rows 1-2,
            // new header 3, new rows 4-6, manual row 7. With no added contacts, the new header
            // moves to 0. When headers are on, the new header always gets a position, even with
            // zero new contacts.
            if (_showHeaders)
            {
                if (_addTrackerContacts?.Count > 0)
                {
                    _addedTrackerContactsHeaderIndex = 0;
                    _addedTrackerContactsCount = _addTrackerContacts?.Count > 0 ? _addTrackerContacts.Count : 0;
                }
                else
                {
                    _addedTrackerContactsHeaderIndex = -1;
                    _addedTrackerContactsCount = 0;
                }

                _newTrackerContactsHeaderIndex = _addTrackerContacts?.Count > 0 ? _addedTrackerContactsCount + 1 : 0;
                _newTrackerContactsCount = _newTrackerContacts?.Count > 0 ? _newTrackerContacts.Count : 0;
                _manualTrackerContactsCount = _manualTrackerContacts?.Count > 0 ? _manualTrackerContacts.Count : 0;
                // Manual rows follow the new group directly, with no header of their own; in the
                // example that gives 3 + 3 + 1 = 7.
                _manualTrackerContactsIndex = _manualTrackerContactsCount > 0 ? _newTrackerContactsHeaderIndex + _newTrackerContactsCount + 1 : -1;
             
            }
            else
                _addedTrackerContactsCount = _addTrackerContacts?.Count > 0 ? _addTrackerContacts.Count : 0;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                if (!(holder is ParentTrackerViewHolder viewHolder))
                    return;

                // Headers are tested first, so a header position never indexes a list.
                if (position == _addedTrackerContactsHeaderIndex)
                {
                    viewHolder.LblHeader.Text = Android.App.Application.Context.Resources.GetString(Resource.String.added_mobile_numbers);
                }
                else if (position == _newTrackerContactsHeaderIndex)
                {
                    viewHolder.LblHeader.Text = Android.App.Application.Context.Resources.GetString(Resource.String.new_mobile_numbers);
                }
                else if (_manualTrackerContactsIndex > 0 && position >= _manualTrackerContactsIndex)
                {
                    // Manual rows index their list from the first manual position, so position 7
                    // in the example maps to element 0.
                    var manualContact = _manualTrackerContacts[position - _manualTrackerContactsIndex];
                    viewHolder.LblManualContact.Text = manualContact?.Mobile;
                    viewHolder.LblManualContact.Invalidate();
                }
                else
                {
                    if (!viewHolder.IsHeader)
                    {
                        if (_showHeaders)
                        {
                            if ((_addedTrackerContactsHeaderIndex >= 0) && (position > _addedTrackerContactsHeaderIndex) && (position <= _addedTrackerContactsHeaderIndex + _addedTrackerContactsCount))
                            {
                                // Added rows start right after header 0, so position - 1 is the
                                // list index.
                                var addContact = _addTrackerContacts[position - 1];
                                UpdateUI(addContact, viewHolder);

                            }
                            else if (_newTrackerContactsHeaderIndex >= 0)
                            {
                                var newContact = _newTrackerContacts[position - (_newTrackerContactsHeaderIndex + 1)];
                                UpdateUI(newContact, viewHolder);

                            }
                        }
                        else
                        {
                            var addContact = _addTrackerContacts[position];
                            UpdateUI(addContact, viewHolder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during binding is written to the console, and the row keeps
                // whatever it showed before.
                Console.WriteLine(ex);
            }
        }

        private void UpdateUI(TrackLorlaZaData trackerContact, ParentTrackerViewHolder viewHolder)
        {
            if (trackerContact == null)
                return;

            // Shows the user name when present, otherwise the mobile number, and the
            // status_unknown string when the number is also blank.
            viewHolder.LblContact.Text = !string.IsNullOrEmpty(trackerContact.UserName) ? trackerContact.UserName?.Clone() as string : string.IsNullOrWhiteSpace(trackerContact?.Mobile) ? Android.App.Application.Context.Resources.GetString(Resource.String.status_unknown) : trackerContact.Mobile;
        }

        // Creating view for row defined
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView;

            // viewType equals the row position (see GetItemViewType). Header positions get the
            // header layout, and positions from the manual index on get the editable layout.
            if (viewType == _addedTrackerContactsHeaderIndex || viewType == _newTrackerContactsHeaderIndex)
                itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
            else if (_manualTrackerContactsIndex > 0 && viewType >= _manualTrackerContactsIndex)
                itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ManualTrackerContactItemLayout, parent, false);
            else
                itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ParentTrackerItemLayout, parent, false);

            var vh = new ParentTrackerViewHolder(itemView, viewType, _addedTrackerContactsHeaderIndex, _newTrackerContactsHeaderIndex, _manualTrackerContactsIndex, (manualTrackerContactIndex, mobile) =>
            {
                // Edits in a manual row are written into that contact's Mobile, using the position
                // the holder was created for; row 7 with manual index 7 updates element 0.
                _manualTrackerContacts.ElementAt(manualTrackerContactIndex - _manualTrackerContactsIndex).Mobile = mobile?.Clone() as string;
            });
            return vh;
        }

        // Returning count of rows in our data source
        public override int ItemCount
        {
            get
            {
                // For the example above this gives 2 + 3 + 1 + 1 + 1 = 8 rows.
                if (_showHeaders)
                    return _addedTrackerContactsCount + _newTrackerContactsCount + _manualTrackerContactsCount + (_addedTrackerContactsHeaderIndex >= 0 ? 1 : 0) + (_newTrackerContactsHeaderIndex >= 0 ? 1 : 0);
                else
                    return _addedTrackerContactsCount;
            }
        }

        // Overriding ItemViewType in recyclerview
        public override int GetItemViewType(int position)
        {
            // Each position has its own type, so a holder stays tied to the position it was
            // created for. The manual-row edit listener relies on this.
            return position;
        }

        #region ItemTouchHelperAdapter Implementation
        public void OnItemDismiss(int position)
        {
            // Only notifies the RecyclerView; neither the lists nor the cached counts are touched
            // here.
            NotifyItemRemoved(position);
        }

        public void OnItemUndo(int position)
        {
            // Rebinds every row from the unchanged lists, which brings a swiped-away row back.
            NotifyDataSetChanged();
        }

        public void UndoItems()
        {
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the header text for header rows, the contact for data rows, and null when no
        /// branch matches.
        /// </summary>
        public object GetItem(int position)
        {
            //Checking if this item is a title/header, if yes, then return back title
            if (position == _addedTrackerContactsHeaderIndex)
                return Android.App.Application.Context.Resources.GetString(Resource.String.added_mobile_numbers);

            if (position == _newTrackerContactsHeaderIndex)
                return Android.App.Application.Context.Resources.GetString(Resource.String.new_mobile_numbers);

            if (_manualTrackerContactsIndex > 0 && position >= _manualTrackerContactsIndex)
            {
                return _manualTrackerContacts[position - _manualTrackerContactsIndex];
            }
            else
            {
                if (_showHeaders)
                {
                    if ((_addedTrackerContactsHeaderIndex >= 0) && (position > _addedTrackerContactsHeaderIndex) && (position <= _addedTrackerContactsHeaderIndex + _addedTrackerContactsCount))
                        return _addTrackerContacts[position - 1];
                    else if (_newTrackerContactsHeaderIndex >= 0)
                        return _newTrackerContacts[position - (_newTrackerContactsHeaderIndex + 1)];
                }
                else
                    return _addTrackerContacts[position];
            }
            return null;
        }
        #endregion
    }
}
