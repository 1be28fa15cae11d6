/*
 * Holds preallocated Android drawing objects for a set of icons and canvas graphics, one nested
 * static class per graphic. Each class has a single Paint, an OriginalFrame whose size is fixed at
 * creation, a ResizedFrame that starts empty, and RectF and Path fields that come in pairs sharing
 * a name prefix. Every field is set by a static field initializer, so each object is created once
 * per class, no later than the first access to that class's fields. Every reader then gets the
 * same mutable instance. A setting or contour left in a Paint, Path or RectF by one use is still
 * there at the next use. The classes declare only fields, so they impose no call order of their
 * own.
 */
using Android.Graphics;
using System;

namespace NordeRo.GlobalBooker.CustomControl
{
    public partial class AppStyle
    {
        #region - Menu Icon  -

        #region - Reusable Cache Objects for Share Icon

        /// <summary>
        /// Holds one RectF/Path pair, the ShareMenuIconShape fields, beside the Paint and the two
        /// frames that every class in this file declares.
        /// </summary>
        internal static class CacheForShareMenuIcon
        {

            /// <summary>
            /// There is one Paint per class, so a color, style or stroke setting made on it stays
            /// in place for every user of this class until something changes it again.
            /// </summary>
            internal static Paint Paint = new Paint();
            /// <summary>
            /// The RectF constructor takes left, top, right and bottom, so this frame spans 300 by
            /// 300 units from the origin (300 - 0 on each axis). The field is not readonly, so
            /// assigning a new RectF or mutating this one changes the frame every user sees.
            /// </summary>
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            /// <summary>
            /// Built with the parameterless RectF constructor, so all four edges start at 0, and
            /// width and height are 0 until something sets them.
            /// </summary>
            internal static RectF ResizedFrame = new RectF();
            /// <summary>
            /// This RectF and the Path below share the ShareMenuIconShape prefix; both start empty.
            /// </summary>
            internal static RectF ShareMenuIconShapeRect = new RectF();
            /// <summary>
            /// A new Path holds no contours. The instance is created only once, so anything added
            /// to it stays until the path is reset.
            /// </summary>
            internal static Path ShareMenuIconShapePath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Ride Pay Icon

        /// <summary>
        /// Five Bezier RectF/Path pairs, Bezier through Bezier5, with the usual Paint and frames;
        /// CacheForRidePayCarousel declares the same set of names.
        /// </summary>
        internal static class CacheForRidePayMenuIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
            internal static RectF Bezier5Rect = new RectF();
            /// <summary>
            /// Last of the five pairs. Each pair is a separate object, so changing one path leaves
            /// the other four untouched.
            /// </summary>
            internal static Path Bezier5Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Parent Tracker Icon

        /// <summary>
        /// The largest class here, with 17 RectF/Path pairs that mix Oval, Bezier and Rectangle
        /// prefixes. The numbering starts at Oval3 and the kinds are interleaved, so the order of
        /// the fields does not follow the order of their names.
        /// </summary>
        internal static class CacheForParentTrackerMenuIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            /// <summary>
            /// Static field initializers run in textual order, so these pairs are built in the
            /// order written, from Oval3 down to Bezier11.
            /// </summary>
            internal static RectF Oval3Rect = new RectF();
            internal static Path Oval3Path = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Oval4Rect = new RectF();
            internal static Path Oval4Path = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
            internal static RectF RectangleRect = new RectF();
            internal static Path RectanglePath = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
            internal static RectF Bezier5Rect = new RectF();
            internal static Path Bezier5Path = new Path();
            internal static RectF Bezier6Rect = new RectF();
            internal static Path Bezier6Path = new Path();
            internal static RectF Rectangle2Rect = new RectF();
            internal static Path Rectangle2Path = new Path();
            internal static RectF Bezier7Rect = new RectF();
            internal static Path Bezier7Path = new Path();
            internal static RectF Rectangle3Rect = new RectF();
            internal static Path Rectangle3Path = new Path();
            internal static RectF Bezier8Rect = new RectF();
            internal static Path Bezier8Path = new Path();
            internal static RectF Bezier9Rect = new RectF();
            internal static Path Bezier9Path = new Path();
            internal static RectF Rectangle4Rect = new RectF();
            internal static Path Rectangle4Path = new Path();
            internal static RectF Bezier10Rect = new RectF();
            internal static Path Bezier10Path = new Path();
            internal static RectF Bezier11Rect = new RectF();
            /// <summary>
            /// Bezier11 closes the list, which gives 11 Bezier, 4 Rectangle and 2 Oval pairs, 17 in
            /// total.
            /// </summary>
            internal static Path Bezier11Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Term and Condition Icon

        /// <summary>
        /// Four Bezier pairs, Bezier through Bezier4, plus the common Paint and frames.
        /// </summary>
        internal static class CacheForTermsNConditionIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Privacy Policy Icon

        /// <summary>
        /// Three Bezier pairs named Bezier, Bezier3 and Bezier4. There is no Bezier2 field, so code
        /// that refers to these fields must use exactly these names.
        /// </summary>
        internal static class CacheForPrivacyPolicyIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Disclaimer Icon

        /// <summary>
        /// Two pairs, Oval and Bezier. Several classes below, such as CacheForRateAppIcon and
        /// CacheForEmailShare, use the same two-pair layout, but each class owns separate
        /// instances.
        /// </summary>
        internal static class CacheForDisclaimerIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Rate App

        /// <summary>
        /// Same Oval and Bezier layout as CacheForDisclaimerIcon. Sharing names does not mean
        /// sharing objects, because each nested class initializes its own fields.
        /// </summary>
        internal static class CacheForRateAppIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Facebook Share

        /// <summary>
        /// Oval and Bezier pairs again. The Paint here is a different instance from every other
        /// class's Paint, so settings made for one graphic do not carry over to another through
        /// this field.
        /// </summary>
        internal static class CacheForFacebookShare
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Friends Share

        /// <summary>
        /// Only one RectF/Path pair, Bezier. It is one of five classes here with a single pair,
        /// together with CacheForShareMenuIcon, CacheForCarTypeCarouselCanvas,
        /// CacheForFastTrackFeeCarouselCanvas and CacheForDownArrowCanvas.
        /// </summary>
        internal static class CacheForFriends
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Twitter Share

        /// <summary>
        /// Oval and Bezier pairs with the standard 300 by 300 OriginalFrame.
        /// </summary>
        internal static class CacheForTwitterShare
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Message Share

        /// <summary>
        /// Three pairs: Oval, Bezier1 and Bezier. Bezier1 and Bezier are separate fields, not
        /// aliases, so each holds its own rectangle and path.
        /// </summary>
        internal static class CacheForMessageShare
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF Bezier1Rect = new RectF();
            internal static Path Bezier1Path = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Email Share

        /// <summary>
        /// Oval and Bezier pairs. Like every class here, it declares no behavior, only objects for
        /// its users to fill and read.
        /// </summary>
        internal static class CacheForEmailShare
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Credit Status Icon

        /// <summary>
        /// Three pairs: one Oval and two Bezier (Bezier and Bezier2).
        /// </summary>
        internal static class CacheForCreditStatusIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Info Icon

        /// <summary>
        /// Three pairs, one each of Bezier, Oval and Rectangle, declared in that order.
        /// </summary>
        internal static class CacheForInfoIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF RectangleRect = new RectF();
            internal static Path RectanglePath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Notifications Settings Icon

        /// <summary>
        /// Five pairs: two Oval (Oval and Oval2) and three Bezier (Bezier, Bezier3 and Bezier4).
        /// There is no Bezier2 field.
        /// </summary>
        internal static class CacheForNotificationsSettingsIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF Oval2Rect = new RectF();
            internal static Path Oval2Path = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Bookings Settings Icon

        /// <summary>
        /// Oval and Bezier pairs.
        /// </summary>
        internal static class CacheForBookingsSettingsIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Payment Settings Cash Icon

        /// <summary>
        /// Oval and Bezier pairs. The names differ from CacheForPaymentTypeCash, which uses Oval2,
        /// Oval4, Oval6 and Bezier.
        /// </summary>
        internal static class CacheForPaymentSettingsCashIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Payment Settings Card Icon

        /// <summary>
        /// Four pairs: Oval, Bezier, Rectangle and Rectangle2.
        /// </summary>
        internal static class CacheForPaymentSettingsCardIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF RectangleRect = new RectF();
            internal static Path RectanglePath = new Path();
            internal static RectF Rectangle2Rect = new RectF();
            internal static Path Rectangle2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Payment Settings Account Icon

        /// <summary>
        /// Three pairs, Oval, Bezier and Oval2. CacheForPaymentTypeAccount uses the same names in
        /// the same order, but the two classes hold separate instances.
        /// </summary>
        internal static class CacheForPaymentSettingsAccountIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Oval2Rect = new RectF();
            internal static Path Oval2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Cartype Settings Icon

        /// <summary>
        /// Oval and Bezier pairs.
        /// </summary>
        internal static class CacheForCartypeSettingsIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Tip Settings Icon

        /// <summary>
        /// Oval and Bezier pairs.
        /// </summary>
        internal static class CacheForTipSettingsIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Driver Setting Icon

        /// <summary>
        /// Oval and Bezier pairs.
        /// </summary>
        internal static class CacheForDriverSettingIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Search Icon

        /// <summary>
        /// Oval and Bezier pairs; this is the last class in the menu icon region.
        /// </summary>
        internal static class CacheForSearchIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }
        #endregion

        #endregion

        #region - RidePay - 

        #region - Reusable Cache Objects for Ride Pay Carousel Canvas

        /// <summary>
        /// Five Bezier pairs with the same names as CacheForRidePayMenuIcon. The two classes are
        /// separate types, so they never share these objects.
        /// </summary>
        internal static class CacheForRidePayCarousel
        {

            /// <summary>
            /// The Paint for this class alone. Any change made to it is seen only through
            /// CacheForRidePayCarousel.Paint.
            /// </summary>
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
            internal static RectF Bezier5Rect = new RectF();
            internal static Path Bezier5Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Payment Type Credit

        /// <summary>
        /// Three pairs: Bezier, Rectangle and Rectangle2.
        /// </summary>
        internal static class CacheForPaymentTypeCredit
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF RectangleRect = new RectF();
            internal static Path RectanglePath = new Path();
            internal static RectF Rectangle2Rect = new RectF();
            internal static Path Rectangle2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Car Type Carousel Canvas

        /// <summary>
        /// A single Bezier pair.
        /// </summary>
        internal static class CacheForCarTypeCarouselCanvas
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Estimate Fare Carousel Canvas

        /// <summary>
        /// Two Bezier pairs, Bezier and Bezier2, the same layout as CacheForBidCarouselCanvas.
        /// </summary>
        internal static class CacheForEstimateFareCarouselCanvas
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Remarks Carousel Canvas

        /// <summary>
        /// Four pairs: one Bezier and three Rectangle (Rectangle, Rectangle2 and Rectangle3).
        /// </summary>
        internal static class CacheForRemarksCarouselCanvas
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF RectangleRect = new RectF();
            internal static Path RectanglePath = new Path();
            internal static RectF Rectangle2Rect = new RectF();
            internal static Path Rectangle2Path = new Path();
            internal static RectF Rectangle3Rect = new RectF();
            internal static Path Rectangle3Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Payment Type Cash

        /// <summary>
        /// Four pairs: Oval2, Oval4, Oval6 and Bezier. The Oval numbers are only names; this class
        /// has no Oval, Oval3 or Oval5 fields.
        /// </summary>
        internal static class CacheForPaymentTypeCash
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF Oval2Rect = new RectF();
            internal static Path Oval2Path = new Path();
            internal static RectF Oval4Rect = new RectF();
            internal static Path Oval4Path = new Path();
            internal static RectF Oval6Rect = new RectF();
            internal static Path Oval6Path = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Bid Carousel Canvas

        /// <summary>
        /// Two Bezier pairs, Bezier and Bezier2.
        /// </summary>
        internal static class CacheForBidCarouselCanvas
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Fast track fee Carousel Canvas

        /// <summary>
        /// A single Bezier pair.
        /// </summary>
        internal static class CacheForFastTrackFeeCarouselCanvas
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Payment Type Account

        /// <summary>
        /// Three pairs, Oval, Bezier and Oval2, mirroring the names in
        /// CacheForPaymentSettingsAccountIcon.
        /// </summary>
        internal static class CacheForPaymentTypeAccount
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Oval2Rect = new RectF();
            internal static Path Oval2Path = new Path();
        }
        #endregion

        #region - Reusable Cache Objects for Promocode Carousel Canvas

        /// <summary>
        /// Three pairs, Bezier, Oval and Bezier2, declared in that order.
        /// </summary>
        internal static class CacheForPromocodeCarousel
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Preferred Service Carousel Canvas

        /// <summary>
        /// Three Bezier pairs named Bezier5, Bezier6 and Bezier4, declared in that order. This
        /// class has no Bezier through Bezier3 fields.
        /// </summary>
        internal static class CacheForPreferredService
        {
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF Bezier5Rect = new RectF();
            internal static Path Bezier5Path = new Path();
            internal static RectF Bezier6Rect = new RectF();
            internal static Path Bezier6Path = new Path();
            internal static RectF Bezier4Rect = new RectF();
            internal static Path Bezier4Path = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Down Arrow Canvas

        /// <summary>
        /// A single Bezier pair. This is the only class here whose OriginalFrame is not square.
        /// </summary>
        internal static class CacheForDownArrowCanvas
        {

            internal static Paint Paint = new Paint();
            /// <summary>
            /// Right 300 and bottom 130 give a frame 300 wide and 130 tall, a width-to-height ratio
            /// of about 2.31 to 1 (300 / 130), where every other class has 1 to 1.
            /// </summary>
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 130f);
            /// <summary>
            /// Starts empty like every ResizedFrame. Nothing in this class ties its size to the 300
            /// by 130 OriginalFrame.
            /// </summary>
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        #endregion

        #region - Reusable Cache Objects for Dismiss Icon

        /// <summary>
        /// Two pairs, Oval and Rectangle, in the last class of the file.
        /// </summary>
        internal static class CacheForDismissIcon
        {

            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0f, 0f, 300f, 300f);
            internal static RectF ResizedFrame = new RectF();
            /// <summary>
            /// OvalRect and OvalPath, like every pair, are created empty and hold whatever was last
            /// written to them.
            /// </summary>
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF RectangleRect = new RectF();
            internal static Path RectanglePath = new Path();
        }


        #endregion

        #endregion
    }
}
