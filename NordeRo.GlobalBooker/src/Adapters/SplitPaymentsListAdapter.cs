/*
 * Builds a RecyclerView list of split-payment invitations from three lists: sent, new and manual.
 * With headers shown, rows run as sent header, sent items, new header, new items, then manual
 * items; without headers, only sent items are listed. UpdateAllIndex works out each section's
 * start index and count. GetItemViewType, OnCreateViewHolder, OnBindViewHolder, ItemCount and
 * OnClick all read those values, so they must be recomputed after the lists change. Manual rows
 * write typed text back into _manualInvitations, and tapping the status of a rejected sent
 * invitation calls the resend action.
 */
using Android.Graphics;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;
using System.Linq;
using Android.App;

namespace NordeRo.GlobalBooker.Adapters
{
    public class SplitPaymentsListAdapter : RecyclerView.Adapter
    {
        private readonly string _currencySymbol;
        private int _sentInvitationsHeaderIndex = -1;
        private int _sentInvitationsCount = 0;
        private int _newInvitationsHeaderIndex = -1;
        private int _newInvitationsCount = 0;
        private int _manualInvitationsCount = 0;
        private int _manualInvitationIndex = -1;
        private readonly List<SplitPayment> _sentInvitations;
        private readonly List<SplitPayment> _newInvitations;
        private readonly List<SplitPayment> _manualInvitations;
        private readonly bool _showHeaders;
        private readonly bool _showFare;
        private readonly Action<SplitPayment> _resendAction;

        public SplitPaymentsListAdapter(string currencySymbol, List<SplitPayment> sentInvitations, List<SplitPayment> newInvitations, List<SplitPayment> manualInvitation, bool showHeaders, bool showFare, Action<SplitPayment> resendAction)
        {
            // A null symbol becomes an empty string, so fare text then carries no prefix.
            _currencySymbol = currencySymbol?.Trim().Clone() as string ?? "";
            _sentInvitations = sentInvitations;
            _newInvitations = newInvitations;
            _manualInvitations = manualInvitation;
            _showHeaders = showHeaders;
            _showFare = showFare;
            _resendAction = resendAction;
            UpdateAllIndex();
        }

        /// <summary>
        /// Update all the indices in a list.
        /// </summary>
        public void UpdateAllIndex()
        {
            // Worked example with headers, 2 sent, 3 new and 1 manual: the sent header is 0, the
            // new header is 3, and the manual start is 3+3+1=7. That gives rows 0 to 7, which
            // matches ItemCount 8.
            if (_showHeaders)
            {
                if (_sentInvitations?.Count > 0)
                {
                    _sentInvitationsHeaderIndex = 0;
                    _sentInvitationsCount = _sentInvitations?.Count > 0 ? _sentInvitations.Count : 0;
                }
                else
                {
                    _sentInvitationsHeaderIndex = -1;
                    _sentInvitationsCount = 0;
                }

                // With no sent invitations, the new header moves to row 0. When headers are shown,
                // this index is never -1, so the new header is always counted and displayed, even
                // with no new invitations.
                _newInvitationsHeaderIndex = _sentInvitations?.Count > 0 ? _sentInvitationsCount + 1 : 0;
                _newInvitationsCount = _newInvitations?.Count > 0 ? _newInvitations.Count : 0;
                _manualInvitationsCount = _manualInvitations?.Count > 0 ? _manualInvitations.Count : 0;
                _manualInvitationIndex = _manualInvitationsCount > 0 ? _newInvitationsHeaderIndex + _newInvitationsCount + 1 : -1;
            }
            else
            {
                // Without headers only the sent count changes; the other indices keep their
                // earlier values, which are -1 right after construction.
                _sentInvitationsCount = _sentInvitations?.Count > 0 ? _sentInvitations.Count : 0;
            }
        }

        /// <summary>
        /// Show manual invitation part.
        /// </summary>
        public void ShowManualInvitation()
        {
            // Recomputes only the manual section from the list's current count; it reads
            // _manualInvitations directly, so that list must be non-null. It also relies on
            // _newInvitationsHeaderIndex and _newInvitationsCount from the last UpdateAllIndex.
            _manualInvitationsCount = _manualInvitations.Count;
            _manualInvitationIndex = _manualInvitationsCount > 0 ? _newInvitationsHeaderIndex + _newInvitationsCount + 1 : -1;
        }

        /// <summary>
        /// Binding a list items to the view.
        /// </summary>
        /// <param name="holder">List item holder</param>
        /// <param name="position">position</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Replace the contents of the view with that element
            if (!(holder is SplitPaymentViewHolder viewHolder)) return;
            // The position is tested against the section indices in the same order
            // OnCreateViewHolder uses to choose the layout, so each row finds the views its holder
            // set up.
            if (position == _sentInvitationsHeaderIndex)
            {
                // Sent invitation header
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.invitations_sent);
            }
            else if (position == _newInvitationsHeaderIndex)
            {
                // New Invitation header
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.new_invitations);
            }
            else if (_manualInvitationIndex > 0 && position >= _manualInvitationIndex)
            {
                // Manual entry
                var item = _manualInvitations[position - _manualInvitationIndex];
                viewHolder.LblManualContact.Text = item?.Mobile;
                viewHolder.LblManualContact.Invalidate();
            }
            else if(!viewHolder.IsHeader)
            {
                if (_showHeaders)
                {
                    // Sent items fill rows header+1 through header+count, and the sent header is
                    // row 0, so position-1 is the list index.
                    if (_sentInvitationsHeaderIndex >= 0 && (position > _sentInvitationsHeaderIndex && position <= _sentInvitationsHeaderIndex + _sentInvitationsCount))
                    {
                        var item = _sentInvitations[position - 1];
                        UpdateUI(item, viewHolder);
                    }
                    else if (_newInvitationsHeaderIndex >= 0)
                    {
                        // New items start one row after their header; for example, with the header
                        // at 3, row 4 maps to _newInvitations[0].
                        var item = _newInvitations[position - (_newInvitationsHeaderIndex + 1)];
                        UpdateUI(item, viewHolder, false);
                    }
                }
                else
                {
                    // Without headers, rows map one-to-one onto the sent list.
                    var item = _sentInvitations[position];
                    UpdateUI(item, viewHolder);
                }

                
            }
        }

        private void UpdateUI(SplitPayment splitPayment, SplitPaymentViewHolder viewHolder, bool showStatus = true)
        {
            if (splitPayment == null) return;
            // The label shows the user name if it is non-empty, else the mobile number if it is
            // not blank, else the status_unknown string.
            viewHolder.LblContact.Text = !string.IsNullOrEmpty(splitPayment?.UserName) ? splitPayment.UserName?.Clone() as string : string.IsNullOrWhiteSpace(splitPayment?.Mobile) ? Application.Context.Resources.GetString(Resource.String.status_unknown) :  splitPayment.Mobile;
            if (splitPayment?.AuthorisedAmount > 0)
            {
                viewHolder.LblFare.Visibility = Android.Views.ViewStates.Visible;
                viewHolder.StatusView.Visibility = Android.Views.ViewStates.Gone;
                // The N02 format gives two decimals with group separators; for example, the symbol
                // "$" and 1234.5 give "$1,234.50" under an en-US culture.
                viewHolder.LblFare.Text = $"{_currencySymbol}{splitPayment.AuthorisedAmount:N02}";
            }
            else
            {
                // With _showFare set, an Accepted invitation that has no authorised amount is
                // shown in red with the declined string.
                if (_showFare && splitPayment?.RequestStatus == SplitPaymentRequestStatusType.Accepted)
                {
                    viewHolder.LblFare.Visibility = Android.Views.ViewStates.Visible;
                    viewHolder.StatusView.Visibility = Android.Views.ViewStates.Gone;
                    viewHolder.LblFare.SetTextColor(Color.Red);
                    viewHolder.LblFare.Text = Application.Context.Resources.GetString(Resource.String.declined);
                }
                else
                {
                    // Unknown shows "waiting" in blue, or blank text when showStatus is false (as
                    // for new invitations). Accepted shows green. Rejected hides the fare and
                    // shows StatusView, the tap target OnClick uses for resending. A status not
                    // listed leaves the row unchanged.
                    switch (splitPayment.RequestStatus)
                    {
                        case SplitPaymentRequestStatusType.Unknown:
                            viewHolder.LblFare.Visibility = Android.Views.ViewStates.Visible;
                            viewHolder.StatusView.Visibility = Android.Views.ViewStates.Gone;
                            viewHolder.LblFare.SetTextColor(Color.Blue);
                            viewHolder.LblFare.Text = showStatus ? Application.Context.Resources.GetString(Resource.String.waiting) : "";
                            break;

                        case SplitPaymentRequestStatusType.Accepted:
                            viewHolder.LblFare.Visibility = Android.Views.ViewStates.Visible;
                            viewHolder.StatusView.Visibility = Android.Views.ViewStates.Gone;
                            viewHolder.LblFare.SetTextColor(Color.Green);
                            viewHolder.LblFare.Text = Application.Context.Resources.GetString(Resource.String.accepted);
                            break;

                        case SplitPaymentRequestStatusType.Rejected:
                            viewHolder.LblFare.SetTextColor(Color.Red);
                            viewHolder.LblFare.Text = Application.Context.Resources.GetString(Resource.String.rejected);
                            viewHolder.LblFare.Visibility = Android.Views.ViewStates.Gone;
                            viewHolder.StatusView.Visibility = Android.Views.ViewStates.Visible;
                            break;
                    }
                }
            }
            viewHolder.LblFare.Invalidate();
        }

        /// <summary>
        /// Creates the UI for the list
        /// </summary>
        /// <param name="parent">Parent view</param>
        /// <param name="viewType">The view type</param>
        /// <returns>A list item holder</returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            Android.Views.View view;

            if (viewType == _sentInvitationsHeaderIndex || viewType == _newInvitationsHeaderIndex)
                view = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
            else if (_manualInvitationIndex > 0 && viewType >= _manualInvitationIndex)
                view = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ManualSplitPaymentItemLayout, parent, false);
            else
                view = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SplitPaymentItemLayout, parent, false);

            // The callback turns the row's view type, which is its position, into a manual list
            // index. For example, with manual rows starting at 7, row 8 updates element 1.
            var listItem = new SplitPaymentViewHolder(view, viewType, _sentInvitationsHeaderIndex, _newInvitationsHeaderIndex, _manualInvitationIndex,
                (int manualInvitationIndex, string mobile) => { _manualInvitations.ElementAt(manualInvitationIndex - _manualInvitationIndex).Mobile = mobile?.Clone() as string; }, OnClick);
            return listItem;
        }

        /// <summary>
        /// Get the whole list item total.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                // Header rows are added only for headers whose index is set; without headers, the
                // count is just the sent invitations.
                return !_showHeaders
                    ? _sentInvitationsCount
                    : _sentInvitationsCount + _newInvitationsCount + _manualInvitationsCount +
                      (_sentInvitationsHeaderIndex < 0 ? 0 : 1) + (_newInvitationsHeaderIndex < 0 ? 0 : 1);
            }
        }

        /// <summary>
        /// Return a list item index by position.
        /// </summary>
        /// <param name="position">The item posiiton</param>
        /// <returns>A list index</returns>
        public override int GetItemViewType(int position)
        {
            // Returning the position makes each row its own view type. RecyclerView then reuses a
            // holder only for the same position, and the holder can treat its view type as that
            // position.
            return position;
        }

        private void OnClick(int position)
        {
            // With headers, the sent header occupies row 0, so row 2 maps to _sentInvitations[1].
            // Only a sent invitation in Rejected status triggers the resend action.
            var index = _showHeaders ? position - 1 : position;
            if (index >= 0 && _sentInvitations?.Count > index)
            {
                var item = _sentInvitations[index];
                if (item?.RequestStatus == SplitPaymentRequestStatusType.Rejected)
                    _resendAction?.Invoke(item);
            }
        }
    }
}
