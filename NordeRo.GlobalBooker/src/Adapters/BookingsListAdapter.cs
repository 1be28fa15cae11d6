/*
 * Shows three booking lists, current, future and past, as one flat list in that order, with a
 * header row before each section that has bookings. UpdateData works out each header's position
 * and each section's size from the caller's lists, and both binding and tap handling use those
 * values to map a flat position back to a section and an index. View types encode the position
 * plus a header flag, so each row gets a holder built for its kind. UpdateData sends no change
 * notification, so after changing the lists a caller has to call it and then notify the view.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Interfaces;


namespace NordeRo.GlobalBooker.Adapters
{
    public class BookingsListAdapter
        : RecyclerView.Adapter, ITouchHelperAdapter
    {
        /// <summary>
        /// Each header position is -1 while its section is empty; each count is that list's size at
        /// the last UpdateData.
        /// </summary>
        private int _currentBookingsHeaderIndex = -1;
        private int _currentBookingsCount = 0;

        private int _futureBookingsHeaderIndex = -1;
        private int _futureBookingsCount = 0;

        private int _pastBookingsHeaderIndex = -1;
        private int _pastBookingsCount = 0;

        /// <summary>
        /// The constructor replaces these empty lists with the caller's list instances, so
        /// UpdateData sees later changes the caller makes to them.
        /// </summary>
        private readonly List<Booking> _currentBookings = new List<Booking>();
        private readonly List<Booking> _futureBookings = new List<Booking>();
        private readonly List<Booking> _pastBookings = new List<Booking>();
        private readonly Action<Booking> _callbackAction;

        /// <summary>
        /// A null list makes UpdateData throw when it reads the count.
        /// </summary>
        public BookingsListAdapter(List<Booking> currentBookings, List<Booking> futureBookings, List<Booking> pastBookings, Action<Booking> callbackAction) : base()
        {

            _currentBookings = currentBookings;
            _futureBookings = futureBookings;
            _pastBookings = pastBookings;
            _callbackAction = callbackAction;

            UpdateData();
        }

        /// <summary>
        /// With clearAll every section is treated as empty, so ItemCount becomes 0 while the lists
        /// stay untouched.
        /// </summary>
        public void UpdateData(bool clearAll = false)
        {
            _currentBookingsHeaderIndex = -1;
            _currentBookingsCount = 0;
            _futureBookingsHeaderIndex = -1;
            _futureBookingsCount = 0;
            _pastBookingsHeaderIndex = -1;
            _pastBookingsCount = 0;

            if (clearAll)
            {
                return;
            }

            _currentBookingsCount = _currentBookings.Count;
            _futureBookingsCount = _futureBookings.Count;
            _pastBookingsCount = _pastBookings.Count;

            // Current bookings, when present, always start at position 0.
            if (_currentBookingsCount > 0)
            {
                _currentBookingsHeaderIndex = 0;
            }

            // The future header follows the current header and its rows: with 2 current bookings
            // it sits at 3, and with none it sits at 0.
            if (_futureBookingsCount > 0)
            {
                _futureBookingsHeaderIndex = _currentBookingsHeaderIndex == 0
                    ? _currentBookingsCount + 1
                    : 0;
            }

            // With no past bookings the past header stays at -1.
            if (_pastBookingsCount <= 0)
            {
                return;
            }

            // First place the past header after the current section, as for future.
            if (_currentBookingsCount > 0)
            {
                _pastBookingsHeaderIndex = _currentBookingsHeaderIndex == 0
                    ? _currentBookingsCount + 1
                    : 0;
            }

            // Then move it past the future header and rows. Example: 2 current, 3 future and 4
            // past give headers at 0, 3 and 7, past rows at 8 to 11, and ItemCount 12.
            if (_futureBookingsCount > 0)
            {
                _pastBookingsHeaderIndex = _pastBookingsHeaderIndex >= 0
                    ? _pastBookingsHeaderIndex + _futureBookingsCount + 1
                    : _futureBookingsCount + 1;
            }
            else
            {
                // With no future section the past header stays after the current rows, or goes to
                // 0 when past is the only section.
                _pastBookingsHeaderIndex = _pastBookingsHeaderIndex >= 0 ? _pastBookingsHeaderIndex : 0;
            }
        }

        /// <summary>
        /// Tells the view to rebind everything, so it is meant for after the counts have been
        /// reset with UpdateData(true).
        /// </summary>
        public void Clear()
        {
            NotifyDataSetChanged();
        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if ((holder as BookingViewHolder) is not BookingViewHolder viewHolder)
            {
                return;
            }

            // Header checks come first; a -1 index for an empty section never matches a position.
            if (position == _currentBookingsHeaderIndex)
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.current);
            else if (position == _pastBookingsHeaderIndex)
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.past);
            else if (position == _futureBookingsHeaderIndex)
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.future);
            else if (!viewHolder.IsHeader)
            {
                // Current rows start at 1 because their header is always at 0, hence the index
                // position - 1; future and past rows subtract their own header position plus one.
                if (_currentBookingsHeaderIndex >= 0 &&
                    position > _currentBookingsHeaderIndex && position <= _currentBookingsHeaderIndex + _currentBookingsCount)
                {
                    //calculate correct position on currentBookings
                    var booking = _currentBookings[position - 1];
                    UpdateUI(booking, viewHolder);
                }
                else if (_futureBookingsHeaderIndex >= 0 &&
                    position > _futureBookingsHeaderIndex && position <= _futureBookingsHeaderIndex + _futureBookingsCount)
                {
                    //calculate correct position on FutureBookings
                    var booking = _futureBookings[position - (_futureBookingsHeaderIndex + 1)];
                    UpdateUI(booking, viewHolder);
                }
                else if (_pastBookingsHeaderIndex >= 0)
                {
                    //calculate correct position in PastBookings
                    var booking = _pastBookings[position - (_pastBookingsHeaderIndex + 1)];
                    UpdateUI(booking, viewHolder);
                }
            }
        }

        /// <summary>
        /// Sets the status circle colour from the display status and fills in the title, pickup
        /// address and status text; a null booking leaves the holder as it was.
        /// </summary>
        private void UpdateUI(Booking booking, BookingViewHolder viewHolder)
        {
            if (booking is null)
            {
                return;
            }


            switch (booking.DisplayStatus)
            {
                case DispatchStatus.Pending:
                case DispatchStatus.Future:
                    {
                        viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Blue);
                        break;
                    }
                case DispatchStatus.PickedUp:
                    {
                        viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Orange);
                        break;
                    }
                case DispatchStatus.Completed:
                    {
                        viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Green);
                        break;
                    }
                case DispatchStatus.Cancelled:
                    {
                        viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Red);
                        break;
                    }
                case DispatchStatus.NoPickup:
                    {
                        viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Red);
                        break;
                    }
                case DispatchStatus.Accepted:
                    {
                        viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Purple);
                        break;
                    }
                // Cancelled, NoPickup and any status not listed above are all red.
                default:
                    viewHolder.BkStatusView.SetFillColor((int)Android.Graphics.Color.Red);
                    break;
            }

            // Redraws the circle so the new fill colour shows.
            viewHolder.BkStatusView.Invalidate();

            viewHolder.LblBookingTitle.Text = booking.HistoryTitle;
            // The null-conditional chain yields null when the booking has no pickup or address.
            viewHolder.LblPickupAddress.Text = booking.Pickup?.Address?.HistoryAddress;
            viewHolder.LblStatus.Text = booking.DisplayStatusText;
        }

        /// <summary>
        /// viewType is twice the position, plus one for a header, so its lowest bit picks the header
        /// or booking layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView;

            if (viewType % 2 == 1)
            {
                itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
            }
            else
            {
                itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BookingsItemLayout, parent, false);
            }

            // viewType / 2 gives back the position, which the holder compares with the current
            // header positions.
            BookingViewHolder bkViewHolder = new BookingViewHolder(itemView, viewType / 2, OnClick, _currentBookingsHeaderIndex, _futureBookingsHeaderIndex, _pastBookingsHeaderIndex);

            return bkViewHolder;
        }

        /// <summary>
        /// All bookings plus one header row for each section that has bookings.
        /// </summary>
        public override int ItemCount => _currentBookingsCount + _futureBookingsCount + _pastBookingsCount +
                                         (_currentBookingsCount > 0 ? 1 : 0) +
                                         (_futureBookingsCount > 0 ? 1 : 0) +
                                         (_pastBookingsCount > 0 ? 1 : 0);

        public override int GetItemViewType(int position)
        {
            bool isHeader = position == _currentBookingsHeaderIndex || position == _futureBookingsHeaderIndex || position == _pastBookingsHeaderIndex;
            // Example: position 3 gives 7 as a header and 6 as a booking row, so every position
            // has its own view type.
            return position * 2 + (isHeader ? 1 : 0);
        }

        /// <summary>
        /// Uses the same position mapping as OnBindViewHolder; header positions and a missing
        /// action produce no callback.
        /// </summary>
        void OnClick(int position)
        {
            if (position == _currentBookingsHeaderIndex)
            {
                return;
            }
            if (position == _pastBookingsHeaderIndex)
            {
                return;
            }

            if (position == _futureBookingsHeaderIndex)
            {
                return;
            }

            if (_currentBookingsHeaderIndex >= 0 &&
                position > _currentBookingsHeaderIndex && position <= _currentBookingsHeaderIndex + _currentBookingsCount)
            {
                //calculate correct position on currentBookings
                var booking = _currentBookings[position - 1];
                _callbackAction?.Invoke(booking);
            }
            else if (_futureBookingsHeaderIndex >= 0 &&
                position > _futureBookingsHeaderIndex && position <= _futureBookingsHeaderIndex + _futureBookingsCount)
            {
                //calculate correct position on FutureBookings
                var booking = _futureBookings[position - (_futureBookingsHeaderIndex + 1)];
                _callbackAction?.Invoke(booking);
            }
            else if (_pastBookingsHeaderIndex >= 0)
            {
                //calculate correct position in PastBookings
                var booking = _pastBookings[position - (_pastBookingsHeaderIndex + 1)];
                _callbackAction?.Invoke(booking);
            }
        }

        /// <summary>
        /// Swipe callbacks only rebind the row; no booking is removed.
        /// </summary>
        public void OnItemDismiss(int position)
        {
            NotifyItemChanged(position);
        }
        public void OnItemUndo(int position)
        {
            NotifyItemChanged(position);
        }
        /// <summary>
        /// Rebinds all rows without working out positions again, so UpdateData must run first if
        /// the lists changed.
        /// </summary>
        public void UndoItems()
        {
            NotifyDataSetChanged();
        }

    }

}
