/*
 * Shows one booking's details as a list with one row per entry in a list of item kinds, and fills
 * each row from a booking details object fetched through a callback on every bind. GetItemViewType
 * returns the position, so OnCreateViewHolder can look up the row's kind from the view type and
 * pick its layout. A tap goes from the holder's listener to OnClick, which turns the position back
 * into its kind for the caller's action. The swipe hooks only rebind rows, so the item list is
 * never changed here.
 */
using System;

using System.Collections.Generic;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.CustomControl;
using AndroidX.Core.Content;
using Android.Graphics;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;



namespace NordeRo.GlobalBooker.Adapters
{
    public class BookingDetailsListAdapter :
        RecyclerView.Adapter,
        ITouchHelperAdapter
    {

        /// <summary>
        /// Row order as shown: position i displays _bookingItems[i]. This is the caller's list
        /// instance, so changes the caller makes to it show after a notify.
        /// </summary>
        private readonly List<BookingItemType> _bookingItems;
        
        /// <summary>
        /// Called on every bind instead of keeping one details object, so each rebind shows the
        /// booking's current values.
        /// </summary>
        private readonly Func<IBookingDetails> _callbackFunc;
        private readonly Action<BookingItemType> _callbackAction;

        public BookingDetailsListAdapter(List<BookingItemType> bookingItems, Func<IBookingDetails> callbackFunc, Action<BookingItemType> callbackAction) : base()
        {
            _bookingItems = bookingItems;

            _callbackFunc = callbackFunc;
            _callbackAction = callbackAction;
        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // A holder of any other type is left unbound.
            if ((holder as BookingsDetailViewHolder) is not BookingsDetailViewHolder viewHolder)
            {
                return;
            }

            var bookingItem = _bookingItems[position];

            var booking = _callbackFunc();

            switch (bookingItem)
            {
                case BookingItemType.Details:
                    // The frame is gone when HideDetailsViewVisible is true and visible when it is
                    // false.
                    viewHolder.HideDetails.Visibility = booking.HideDetailsViewVisible ? ViewStates.Gone : ViewStates.Visible;
                    break;
                case BookingItemType.Eta:
                    // The Spannable buffer type makes the view store the text as spannable rather
                    // than plain text.
                    viewHolder.LblEta.SetText(booking.EtaDescription, TextView.BufferType.Spannable);
                    break;
                case BookingItemType.PickupTime:
                    viewHolder.LblPickupTime.Text = booking.PickupTimeDescription;
                    break;
                case BookingItemType.BookingNumber:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.booking);
                    viewHolder.LblDetail.Text = booking.BookingNumberDescription;
                    break;
                case BookingItemType.SplitPayment:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.split_payments);
                    viewHolder.LblDetail.Text = booking.BookingSplitPaymentDescription;
                    break;
                case BookingItemType.TrackLorlaZa:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.track_lorlaza);
                    // Only a positive whole number gets a badge: "3" draws one, while "0", "-1", a
                    // non-number or null clears the image.
                    if (!(int.TryParse(booking.ParentTrackerDescription, out int parentTracker) && parentTracker > 0))
                    {
                        viewHolder.ImgTrackerCount.SetImageBitmap(null);
                    }
                    else
                    {
                        // Draws the count onto an 80 by 80 bitmap in the split payment fill
                        // colour.
                        var bmp = AppStyle.ImageOfTrackLorlaZa(new RectF(0, 0, 80, 80),
                            ContextCompat.GetColor(Application.Context, Resource.Color.splitPaymentFillColor),
                            booking.ParentTrackerDescription);
                        viewHolder.ImgTrackerCount.SetImageBitmap(bmp);
                    }

                    // Forces a redraw after the bitmap is set or cleared.
                    viewHolder.ImgTrackerCount.Invalidate();

                    break;
                case BookingItemType.PaymentType:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.payment_type);
                    viewHolder.LblDetail.Text = booking.PaymentDescription;
                    break;
                case BookingItemType.CarNumber:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.car_number);
                    viewHolder.LblDetail.Text = booking.CarTypeDescription;
                    break;
                case BookingItemType.CarType:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.car_type);
                    viewHolder.LblDetail.Text = booking.CarTypeDescription;
                    break;
                case BookingItemType.Tip:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.tip);
                    viewHolder.LblDetail.Text = booking.TipDescription;
                    break;
                case BookingItemType.Remarks:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.remarks);
                    viewHolder.LblDetail.Text = booking.RemarksDescription;
                    break;
                case BookingItemType.Bid:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.bid);
                    viewHolder.LblDetail.Text = booking.BidDescription;
                    break;
                case BookingItemType.Quote:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.accepted_quote);
                    viewHolder.LblDetail.Text = booking.QuoteDescription;
                    break;
                case BookingItemType.PreferredService:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.preferred_service);
                    viewHolder.LblDetail.Text = booking.PreferredServiceDescription;
                    break;
                case BookingItemType.PreferredDriver:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.preferred_driver);
                    viewHolder.LblDetail.Text = booking.PreferredDriverDescription;
                    break;
                case BookingItemType.Promocode:
                    viewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.promocode);
                    viewHolder.LblDetail.Text = booking.PromoCodeDescription;
                    break;
            }
        }

        /// <summary>
        /// viewType equals the position (see GetItemViewType), so it indexes the item list
        /// directly.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var bookingItem = _bookingItems[viewType];
            switch (bookingItem)
            {
                // Details, Eta, PickupTime and TrackLorlaZa have their own layouts; every other
                // type shares the generic title and value layout.
                case BookingItemType.Details:
                    var detailsItemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BookingDetailsItemLayout, parent, false);
                    BookingsDetailViewHolder bkDetailsItemViewHolder = new BookingsDetailViewHolder(detailsItemLayout, bookingItem, OnClick);
                    return bkDetailsItemViewHolder;
                case BookingItemType.Eta:
                    var etaItemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BookingEtaItemLayout, parent, false);
                    BookingsDetailViewHolder bkEtaItemViewHolder = new BookingsDetailViewHolder(etaItemLayout, bookingItem, OnClick);
                    return bkEtaItemViewHolder;
                case BookingItemType.PickupTime:
                    var pickupTimeItemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BookingPickupTimeItemLayout, parent, false);
                    BookingsDetailViewHolder bkPickupTimeItemViewHolder = new BookingsDetailViewHolder(pickupTimeItemLayout, bookingItem, OnClick);
                    return bkPickupTimeItemViewHolder;
                case BookingItemType.TrackLorlaZa:
                    var parentTrackerItemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BookingParentTrackerItemLayout, parent, false);
                    BookingsDetailViewHolder bkParentTrackerItemViewHolder = new BookingsDetailViewHolder(parentTrackerItemLayout, bookingItem, OnClick);
                    return bkParentTrackerItemViewHolder;
                default:
                    var bookingItemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BookingItemLayout, parent, false);
                    BookingsDetailViewHolder bkItemViewHolder = new BookingsDetailViewHolder(bookingItemLayout, bookingItem, OnClick);
                    return bkItemViewHolder;
            }
        }

        /// <summary>
        /// One row per item kind, with no extra header rows.
        /// </summary>
        public override int ItemCount => _bookingItems.Count;

        /// <summary>
        /// Returning the position gives every row its own view type, which hands OnCreateViewHolder
        /// the position and keeps holders from being reused for a row of another kind.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Maps the tapped position back to its item kind; if no action was given, the tap is
        /// ignored.
        /// </summary>
        void OnClick(int position)
        {
            var bookingItem = _bookingItems[position];
            _callbackAction?.Invoke(bookingItem);
        }


        /// <summary>
        /// Swipe callbacks only rebind the row in place; nothing is removed from the item list.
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
        /// Rebinds every row, which also fetches the details again through the callback.
        /// </summary>
        public void UndoItems()
        {
            NotifyDataSetChanged();
        }
    }
}
