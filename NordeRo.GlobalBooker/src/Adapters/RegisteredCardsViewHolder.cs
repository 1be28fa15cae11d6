/*
 * Builds one registered-card row. The constructor looks up the row's views, draws a delete icon
 * and wires taps. Update restyles and fills the row for a given card each time the adapter binds
 * it. Default cards get one background and colour set and other cards get the other, and missing
 * card details fall back to asterisk placeholders.
 */
using System;

using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RegisteredCardsViewHolder : RecyclerView.ViewHolder
    {
        public RelativeLayout DeleteBackGround { get; }

        /// <summary>
        /// The swipe callback moves, draws and clears this view on its own, separate from the
        /// delete background.
        /// </summary>
        public RelativeLayout CardView { get; set; }

        public ImageView ImageCard { get; set; }

        public TextView LblCardName { get; }

        public TextView LblCardMaskedNumber { get; }

        public TextView LblCardExpiryDate { get; }

        #region Constructors

        public RegisteredCardsViewHolder(View itemView, Action<int> listener)
            : base(itemView)
        {
            DeleteBackGround = itemView.FindViewById<RelativeLayout>(Resource.Id.rlDeleteBackground);
            var imgDeleteIcon = itemView.FindViewById<ImageView>(Resource.Id.delete_icon);
            // The icon is drawn once per holder, as a 30 by 30 bitmap tinted with
            // deleteItemForegroundColor, instead of on every bind.
            Bitmap deleteIconBitmap = AppStyle.ImageOfDeleteIcon(new RectF(0, 0, 30, 30), ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.deleteItemForegroundColor));
            imgDeleteIcon.SetImageBitmap(deleteIconBitmap);


            CardView = itemView.FindViewById<RelativeLayout>(Resource.Id.rlCardView);
            ImageCard = itemView.FindViewById<ImageView>(Resource.Id.imageCard);
            LblCardName = itemView.FindViewById<TextView>(Resource.Id.lblCardName);
            LblCardMaskedNumber = itemView.FindViewById<TextView>(Resource.Id.lblCardNumber);
            LblCardExpiryDate = itemView.FindViewById<TextView>(Resource.Id.lblExpiry);

            itemView.Click += (s, e) => listener(base.AdapterPosition);
        }

        public void Update(CreditCardRegistration card)
        {
            // Both branches set every style property, so a recycled holder that last showed a
            // default card is fully restyled for a normal one, and the other way round. Default
            // cards pair the registeredCardBackgroundDefault drawable with the colours named
            // registeredCardColorNormal. Other cards use the opposite pairing.
            if (card.IsDefault)
            {
                CardView.Background = ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.registeredCardBackgroundDefault);
                ImageCard.SetImageBitmap(AppStyle.ImageOfPaymentTypeCredit(new RectF(0, 0, 40, 40), ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.registeredCardColorNormal)));

                // Color.ParseColor reads the colour from a string resource and throws if that text
                // is not a colour string it accepts, such as "#RRGGBB".
                LblCardName.SetTextColor(Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.String.registeredCardColorNormal)));
                LblCardMaskedNumber.SetTextColor(Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.String.registeredCardColorNormal)));
                LblCardExpiryDate.SetTextColor(Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.String.registeredCardColorNormal)));
            }
            else
            {
                CardView.Background = ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.registeredCardBackgroundNormal);
                ImageCard.SetImageBitmap(AppStyle.ImageOfPaymentTypeCredit(new RectF(0, 0, 40, 40), ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.registeredCardColorDefault)));

                LblCardName.SetTextColor(Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.String.registeredCardColorDefault)));
                LblCardMaskedNumber.SetTextColor(Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.String.registeredCardColorDefault)));
                LblCardExpiryDate.SetTextColor(Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.String.registeredCardColorDefault)));
            }

            LblCardName.Text = card.CardName;
            // A blank or null masked number shows four groups of four asterisks.
            LblCardMaskedNumber.Text = string.IsNullOrWhiteSpace(card.DecryptedMaskedCardNumber) ? "**** **** **** ****" : card.DecryptedMaskedCardNumber;
            // If either expiry part is blank, both slots become "**", so month "07" with a blank
            // year shows "**" in both. card_exp is used as a format with two slots, month first
            // and year second.
            if (string.IsNullOrWhiteSpace(card.DecryptedExpiryMonth) || string.IsNullOrWhiteSpace(card.DecryptedExpiryYear))
                LblCardExpiryDate.Text = string.Format(Android.App.Application.Context.Resources.GetString(Resource.String.card_exp), "**", "**");
            else
                LblCardExpiryDate.Text = string.Format(Android.App.Application.Context.Resources.GetString(Resource.String.card_exp), card.DecryptedExpiryMonth, card.DecryptedExpiryYear);
        }

        #endregion
    }
}
