/*
 * Holds the views for one row of the split-payment list. The adapter's view type equals the row
 * position, so the constructor compares it with the section indices to decide whether the row is a
 * header, a manual-entry row or a contact row. It then looks up and wires only that kind's views
 * and events.
 */
using Android.App;
using Android.Text;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using System;

namespace NordeRo.GlobalBooker.Adapters
{
    public class SplitPaymentViewHolder: RecyclerView.ViewHolder
    {
        public TextView LblContact { get; }
        public EditText LblManualContact { get; }

        public TextView LblFare { get; }
        public TextView LblHeader { get; }

        public bool IsHeader { get; set; }
        public LinearLayout HeaderView { get; set; }
        public LinearLayout StatusView { get; set; }
        public SplitPaymentViewHolder(Android.Views.View itemView, int viewType, int sentInvitationsHeaderIndex, int newInvitationsHeaderIndex, int manualInvitationIndex, Action<int, string> listener, Action<int> onClickListener) : base(itemView)
        {
            if (viewType == sentInvitationsHeaderIndex || viewType == newInvitationsHeaderIndex)
            {
                HeaderView = itemView.FindViewById<LinearLayout>(Resource.Id.llHeader);
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
                IsHeader = true;
            }
            else if (manualInvitationIndex > 0 && viewType >= manualInvitationIndex)
            {
                IsHeader = false;
                LblManualContact = itemView.FindViewById<EditText>(Resource.Id.txtManualSplitPaymentContact);
                LblManualContact.TextChanged += (sender, args) =>
                {
                    // The row's view type, which is its position, is passed with the new text so
                    // the adapter can map it to the matching manual invitation.
                    listener?.Invoke(viewType, args.Text?.ToString());
                };
            } 
            else
            {
                IsHeader = false;
                LblContact = itemView.FindViewById<TextView>(Resource.Id.txtContact);
                LblFare = itemView.FindViewById<TextView>(Resource.Id.txtFare);
                StatusView = itemView.FindViewById<LinearLayout>(Resource.Id.llStatus);

                // The click reports AdapterPosition as read at click time, not a position captured
                // when the holder was built.
                if(StatusView !=null)
                    StatusView.Click += (sender, args) => onClickListener.Invoke(base.AdapterPosition);
            }
        }
    }
}
