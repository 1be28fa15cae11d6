/*
 * Looks up the views each promo-code list row needs and reports row clicks back to the adapter by
 * the row's current position. The adapter creates one holder per position. It passes that position
 * as viewType along with its customer header index, and the constructor uses both to decide which
 * kind of row it is building. Header rows get only a label and no click handler. The free-form,
 * credit status, current code and customer code rows report clicks through the listener, which the
 * adapter uses to change the selection.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.CustomControl;

namespace NordeRo.GlobalBooker.Adapters
{
    /// <summary>
    /// Mirrors the adapter layout; the first four indices must stay equal to the adapter's fixed
    /// positions, and viewType is the adapter position.
    /// </summary>
    public class PromocodeViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Each property is set only for the row types that use it and stays null elsewhere, so
        /// bind code must test the position the same way before touching one.
        /// </summary>
        public EditText LblFreeFormPromocode { get; }
        public CheckBox ChkPromoCode { get; }

        public TextView LblHeader { get; }

        public InfoView InfoView { get; }

        public TextView LblTitle { get; }
        public TextView LblSubTitle { get; }
        public TextView LblOnly { get; }

        private int _freeformPromotionIndex = 0;
        private int _creditStatusHeaderIndex = 1;
        private int _creditStatusIndex = 2;
        private int _currentPromotionsHeaderIndex = 3;

        public PromocodeViewHolder(View itemView, int viewType, Action<int> listener, int customerPromotionsHeaderIndex) : base(itemView)
        {
            var customerPromotionsHeaderIndex1 = customerPromotionsHeaderIndex;
            if (viewType == _freeformPromotionIndex)
            {
                LblFreeFormPromocode = itemView.FindViewById<EditText>(Resource.Id.txtFreeFormPromocode);
                ChkPromoCode = itemView.FindViewById<CheckBox>(Resource.Id.chkPromoCode);
                // Touching the editor is forwarded as a row click so typing into the free-form
                // code also selects it.
                LblFreeFormPromocode.Touch += (sender, args) =>
                {
                    // Leaving Handled false lets the editor still take focus and place its cursor,
                    // while the release also clicks the row.
                    args.Handled = false;
                    if (args.Event.Action == MotionEventActions.Up)
                        itemView.PerformClick();
                };
                // AdapterPosition is read when the click happens, not when the holder is built, so
                // the position reported is the row's current one.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
            else if (viewType == _creditStatusHeaderIndex)
            {
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
            }
            else if (viewType == _creditStatusIndex)
            {
                InfoView = itemView.FindViewById<InfoView>(Resource.Id.infoIcon);
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
            else if (viewType == _currentPromotionsHeaderIndex)
            {
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
            }
            else if (viewType > _currentPromotionsHeaderIndex && viewType < customerPromotionsHeaderIndex1)
            {
                LblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);
                LblSubTitle = itemView.FindViewById<TextView>(Resource.Id.lblSubTitle);
                LblOnly = itemView.FindViewById<TextView>(Resource.Id.lblOnly);
                ChkPromoCode = itemView.FindViewById<CheckBox>(Resource.Id.chkPromoCode);
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
            else if (viewType == customerPromotionsHeaderIndex1)
            {
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
            }
            else
            {
                LblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);
                LblSubTitle = itemView.FindViewById<TextView>(Resource.Id.lblSubTitle);
                LblOnly = itemView.FindViewById<TextView>(Resource.Id.lblOnly);
                ChkPromoCode = itemView.FindViewById<CheckBox>(Resource.Id.chkPromoCode);
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }

}
