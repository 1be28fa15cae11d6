/*
 * Holds the views of one row of the tracker-contact list. The row's view type, which is its
 * position, is compared with the header and manual positions passed in by the adapter to choose
 * which views to look up. Only the properties for the chosen kind of row are set; the others stay
 * null. Manual rows report each text change through the listener, together with the position the
 * holder was created for.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace NordeRo.GlobalBooker.Adapters
{
    public class ParentTrackerViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblContact { get; }

        public EditText LblManualContact { get; }

        public TextView LblHeader { get; }

        public bool IsHeader { get; set; }

        public LinearLayout HeaderView { get; set; }

        public ParentTrackerViewHolder(View itemView, int viewType, int addedTrackersHeaderIndex, int newTrackersContactHeaderIndex, int manualTrackerContactsIndex, Action<int, string> listener) : base(itemView)
        {
            // This is the same test the adapter uses to choose the header layout, so the looked-up
            // ids exist in the inflated view.
            if (viewType == addedTrackersHeaderIndex || viewType == newTrackersContactHeaderIndex)
            {
                HeaderView = itemView.FindViewById<LinearLayout>(Resource.Id.llHeader);
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
                IsHeader = true;
            }
            else if (manualTrackerContactsIndex > 0 && viewType >= manualTrackerContactsIndex)
            {
                IsHeader = false;
                LblManualContact = itemView.FindViewById<EditText>(Resource.Id.txtManualTrackingContact);
                // Fires on each text change, including text set during binding. It passes the
                // creation-time position and the new text, or null if the text is null.
                LblManualContact.TextChanged += (sender, args) => { listener?.Invoke(viewType, args.Text?.ToString()); };
            }
            else
            {
                IsHeader = false;
                LblContact = itemView.FindViewById<TextView>(Resource.Id.txtContact);
            }
        }
    }
}
