// Stand-in for Android.Widget.RatingBar (Mono.Android): keeps its rating; a change raises
// RatingBarChange, FromUser only when it comes through SetRatingByUser (the user's touch).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public partial class RatingBar : ProgressBar
    {
        float _rating;

        public RatingBar(Context context) : base(context)
        {
        }

        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (int.TryParse(attrs?.GetAttributeValue(AndroidNamespace, "numStars"), out var stars)) NumStars = stars;
            if (float.TryParse(attrs?.GetAttributeValue(AndroidNamespace, "rating"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var rating)) _rating = rating;
        }

        protected RatingBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        public int NumStars { get; set; } = 5;

        public float Rating
        {
            get => _rating;
            set => SetRating(value, false);
        }

        /// <summary>Sets the rating as the user's touch does: RatingBarChange says FromUser.</summary>
        public void SetRatingByUser(float rating) => SetRating(rating, true);

        void SetRating(float rating, bool fromUser)
        {
            // Only clamps to 0..NumStars. Android also rounds the rating to the step size (0.5 by
            // default), so 3.3 reads back as 3.5 there but stays 3.3 in this stub.
            rating = Math.Max(0, Math.Min(rating, NumStars));
            if (rating == _rating) return;
            _rating = rating;
            RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, rating, fromUser));
        }

        public partial class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser)
            {
                RatingBar = ratingBar;
                Rating = rating;
                FromUser = fromUser;
            }

            public RatingBar RatingBar { get; private set; }
            public float Rating { get; private set; }
            public bool FromUser { get; private set; }
        }
    }
}
