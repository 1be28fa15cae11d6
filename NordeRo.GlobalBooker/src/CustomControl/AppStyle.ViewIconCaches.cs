/*
 * Builds icon bitmaps and holds the reusable drawing objects behind the app's vector icons. Each
 * public ImageOf method allocates an ARGB_8888 bitmap sized to the frame's right and bottom edges,
 * wraps it in a Canvas, and passes that canvas to the matching Draw method with AspectFit and the
 * caller's colours. It then returns the bitmap; only ImageOfMapAccessory keeps its result in the
 * static imageOfMapAccessory field and hands that back on later calls. The nested CacheFor classes
 * each hold one static set of Paint, frames, rects and paths per icon, and ResizingBehaviorApply
 * computes where a design-space frame lands inside a target frame.
 */
using System;

using Android.Graphics;
using Android.Text;

namespace NordeRo.GlobalBooker.CustomControl
{
    public partial class AppStyle
    {
        
        /// <summary>
        /// Static drawing objects for a top view; unlike the other caches it has no OriginalFrame,
        /// so no fixed design size is recorded here, only a paint, a resized frame and one path.
        /// </summary>
        internal static class CacheForDrawTopView
        {
        
            /// <summary>
            /// Every CacheFor class follows this shape: single static instances created once, when
            /// the nested type is first touched, and shared by every caller in the process, so any
            /// code drawing with them overwrites their state on each use and the same icon should
            /// not be drawn on two threads at once.
            /// </summary>
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// The bitmap spans from (0,0) to the frame's right and bottom edges, truncated to whole
        /// pixels, so a frame of (10, 10, 50, 40.7) yields a 50 by 40 bitmap whose left and top 10
        /// pixels lie outside the frame. A new ARGB_8888 bitmap starts fully transparent, so only
        /// what the draw call paints is visible. A frame whose Right or Bottom truncates to zero or
        /// below makes Bitmap.CreateBitmap throw.
        /// </summary>
        public static Bitmap ImageOfRemarksCarouselCanvas(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfRemarksCarouselCanvasTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfRemarksCarouselCanvasTmp);
            // The canvas writes straight into the new bitmap, so by the time the draw call returns
            // the bitmap already holds the icon; a fresh bitmap is made on every call and the
            // caller owns it.
            AppStyle.DrawRemarksCarouselCanvas(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfRemarksCarouselCanvasTmp;
		}

		
        /// <summary>
        /// Same allocate, draw and return sequence as ImageOfRemarksCarouselCanvas; fillColor goes
        /// to the draw method as given, with no conversion here.
        /// </summary>
        public static Bitmap ImageOfPaymentTypeCash(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfPaymentTypeCashTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfPaymentTypeCashTmp);
            // AspectFit is fixed in every ImageOf method, so callers cannot choose Stretch,
            // AspectFill or Center through these helpers and must call the Draw method directly
            // for that.
            AppStyle.DrawPaymentTypeCash(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfPaymentTypeCashTmp;
		}

		
        /// <summary>
        /// Nothing is cached, so calling this twice with the same frame and colour allocates and
        /// draws two separate bitmaps; callers that redraw often should keep the result.
        /// </summary>
        public static Bitmap ImageOfBidCarouselCanvas(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfBidCarouselCanvasTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfBidCarouselCanvasTmp);
            AppStyle.DrawBidCarouselCanvas(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfBidCarouselCanvasTmp;
		}

		
        /// <summary>
        /// Follows the shared pattern: bitmap sized from targetFrame.Right and targetFrame.Bottom,
        /// one draw call with AspectFit and fillColor, bitmap returned.
        /// </summary>
        public static Bitmap ImageOfFastTrackFeeCarouselCanvas(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfFastTrackFeeCarouselCanvasTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfFastTrackFeeCarouselCanvasTmp);
            AppStyle.DrawFastTrackFeeCarouselCanvas(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfFastTrackFeeCarouselCanvasTmp;
		}

		
        /// <summary>
        /// Same sequence as the other single-colour helpers, delegating to DrawPaymentTypeAccount.
        /// </summary>
        public static Bitmap ImageOfPaymentTypeAccount(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfPaymentTypeAccountTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfPaymentTypeAccountTmp);
            AppStyle.DrawPaymentTypeAccount(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfPaymentTypeAccountTmp;
		}

		
        /// <summary>
        /// Delegates to DrawPromocodeCarousel with AspectFit; the returned bitmap is newly
        /// allocated each call.
        /// </summary>
        public static Bitmap ImageOfPromocodeCarousel(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfPromocodeCarouselTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfPromocodeCarouselTmp);
            AppStyle.DrawPromocodeCarousel(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfPromocodeCarouselTmp;
		}

		
        /// <summary>
        /// Same single-colour sequence, delegating to DrawPreferredService.
        /// </summary>
        public static Bitmap ImageOfPreferredService(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfPreferredServiceTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfPreferredServiceTmp);
            AppStyle.DrawPreferredService(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfPreferredServiceTmp;
		}

		
        /// <summary>
        /// Calls DrawDownArrowCanvas without the AppStyle prefix; inside the partial class both
        /// spellings reach the same static member, so the behaviour matches the other helpers.
        /// </summary>
        public static Bitmap ImageOfDownArrowCanvas(RectF targetFrame, Int32 fillColor)
        {	
            Bitmap  imageOfDownArrowCanvasTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfDownArrowCanvasTmp);
            DrawDownArrowCanvas(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfDownArrowCanvasTmp;
		}

		
        /// <summary>
        /// Single-colour helper delegating to DrawDismissIcon; its size rules match
        /// ImageOfRemarksCarouselCanvas.
        /// </summary>
        public static Bitmap ImageOfDismissIcon(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfDismissIconTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfDismissIconTmp);
            AppStyle.DrawDismissIcon(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfDismissIconTmp;
		}

		
        /// <summary>
        /// Takes a second colour, innerFillColor, passed after fillColor to DrawWorkLocation;
        /// ImageOfHomeLocation and ImageOfFavouriteLocation share this two-colour signature and
        /// argument order.
        /// </summary>
        public static Bitmap ImageOfWorkLocation(RectF targetFrame, Int32 fillColor,Int32 innerFillColor)
        {	
            Bitmap  imageOfWorkLocationTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfWorkLocationTmp);
            AppStyle.DrawWorkLocation(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor, innerFillColor);
            return imageOfWorkLocationTmp;
		}

		
        /// <summary>
        /// Two-colour variant for DrawHomeLocation; swapping fillColor and innerFillColor at the
        /// call site swaps which colour each argument slot receives.
        /// </summary>
        public static Bitmap ImageOfHomeLocation(RectF targetFrame, Int32 fillColor,Int32 innerFillColor)
        {	
            Bitmap  imageOfHomeLocationTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfHomeLocationTmp);
            AppStyle.DrawHomeLocation(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor, innerFillColor);
            return imageOfHomeLocationTmp;
		}

		
        /// <summary>
        /// Two-colour variant for DrawFavouriteLocation, otherwise identical to
        /// ImageOfWorkLocation.
        /// </summary>
        public static Bitmap ImageOfFavouriteLocation(RectF targetFrame, Int32 fillColor,Int32 innerFillColor)
        {	
            Bitmap  imageOfFavouriteLocationTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfFavouriteLocationTmp);
            AppStyle.DrawFavouriteLocation(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor, innerFillColor);
            return imageOfFavouriteLocationTmp;
		}

		
        /// <summary>
        /// Single-colour helper delegating to DrawCameraIcon.
        /// </summary>
        public static Bitmap ImageOfCameraIcon(RectF targetFrame, Int32 fillColor)
        {	
            Bitmap  imageOfCameraIconTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfCameraIconTmp);
            AppStyle.DrawCameraIcon(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfCameraIconTmp;
		}

		
        /// <summary>
        /// Single-colour helper delegating to DrawCardIcon.
        /// </summary>
        public static Bitmap ImageOfCardIcon(RectF targetFrame, Int32 fillColor)
        {	
            Bitmap  imageOfCardIconTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfCardIconTmp);
            AppStyle.DrawCardIcon(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfCardIconTmp;
		}

		
        /// <summary>
        /// Single-colour helper delegating to DrawDeleteIcon.
        /// </summary>
        public static Bitmap ImageOfDeleteIcon(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfDeleteIconTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfDeleteIconTmp);
            AppStyle.DrawDeleteIcon(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfDeleteIconTmp;
		}

		
        /// <summary>
        /// Lazily builds one bitmap and keeps it in imageOfMapAccessory. The first call fixes its
        /// size from targetFrame; every later call returns that same instance and ignores its own
        /// targetFrame, so a first call with (0, 0, 48, 48) followed by one with (0, 0, 96, 96)
        /// yields the 48 by 48 bitmap both times. Callers share this instance rather than owning a
        /// copy.
        /// </summary>
        public static Bitmap ImageOfMapAccessory(RectF targetFrame)
        {	
            // A non-null field means the bitmap was already built, so the method returns before
            // allocating or drawing anything.
            if(imageOfMapAccessory != null)
            {
                return imageOfMapAccessory;
            }
            // Stored in the field before drawing, so the cached reference exists as soon as the
            // allocation succeeds; the drawing into it follows immediately below.
            imageOfMapAccessory = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);

            Canvas   imageOfMapAccessoryCanvas
                    = new Canvas(imageOfMapAccessory);
            // No fill colour is taken or passed here, unlike the other helpers in this class.
            DrawMapAccessory(imageOfMapAccessoryCanvas, targetFrame, AppStyle.ResizingBehavior.AspectFit);
            return imageOfMapAccessory;
		}

		
        /// <summary>
        /// Single-colour helper for DrawLeftArrow; CacheForLeftArrow records a 185 by 300 design
        /// frame for this icon.
        /// </summary>
        public static Bitmap ImageOfLeftArrow(RectF targetFrame, Int32 fillColor)
        {
            Bitmap  imageOfLeftArrowTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas  paintCodeBitmap 
                    = new Canvas(imageOfLeftArrowTmp);
            DrawLeftArrow(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfLeftArrowTmp;
		}

		
        /// <summary>
        /// Mirror of ImageOfLeftArrow, delegating to DrawRightArrow.
        /// </summary>
        public static Bitmap ImageOfRightArrow(RectF targetFrame, Int32 fillColor)
        {	
            Bitmap  imageOfRightArrowTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfRightArrowTmp);
            AppStyle.DrawRightArrow(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor);
            return imageOfRightArrowTmp;
		}

		
        /// <summary>
        /// trackingCount is drawn as text inside the icon, using the text objects in
        /// CacheForTrackLorlaZa.
        /// </summary>
        public static Bitmap ImageOfTrackLorlaZa(RectF targetFrame, Int32 fillColor, string trackingCount)
        {	
            // trackingCount is handed unchanged to DrawTrackLorlaZa; this method does not check it
            // for null or length itself.
            Bitmap  imageOfTrackLorlaZaTmp 
                    = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paintCodeBitmap 
                    = new Canvas(imageOfTrackLorlaZaTmp);
            DrawTrackLorlaZa(paintCodeBitmap, targetFrame, AppStyle.ResizingBehavior.AspectFit, fillColor, trackingCount);
            return imageOfTrackLorlaZaTmp;
		}

		
        /// <summary>
        /// Design space is 30 by 30, smaller than the 300 by 300 used by most caches here; resizing
        /// this frame into a 60 by 60 target under AspectFit gives a scaling factor of 2.
        /// </summary>
        internal static class CacheForCircleView
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 30, 30);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
        }
		
        /// <summary>
        /// Holds an outer oval and an eye shape in a 300 by 300 design space; this cache sits
        /// alongside the imageOfMapAccessory bitmap, which is built once.
        /// </summary>
        internal static class CacheForMapAccessory
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  EyeRect 
                = new RectF();
            internal static Path  EyePath 
                = new Path();
        }
		
        /// <summary>
        /// Design frame is 185 wide by 300 tall. Under AspectFit into a 100 by 100 target, xRatio
        /// is 100/185, about 0.54, and yRatio is 100/300, about 0.33; the smaller wins, giving
        /// about 61.7 by 100, centred so the left edge sits at 50 - 30.8, about 19.2.
        /// </summary>
        internal static class CacheForLeftArrow
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 185, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  ArrowRect 
                = new RectF();
            internal static Path  ArrowPath 
                = new Path();
        }
		
        /// <summary>
        /// Same 185 by 300 design frame as the left arrow, so both arrows resize to identical boxes
        /// for any given target.
        /// </summary>
        internal static class CacheForRightArrow
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 185, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  ArrowRect 
                = new RectF();
            internal static Path  ArrowPath 
                = new Path();
        }
		
        /// <summary>
        /// Besides the oval, keeps a text rect, a TextPaint and a PaintCodeStaticLayout, giving the
        /// text part of this icon its own reusable objects next to the shape ones.
        /// </summary>
        internal static class CacheForTrackLorlaZa
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  TextRect 
                = new RectF();
            internal static TextPaint  TextTextPaint 
                = new TextPaint();
            internal static PaintCodeStaticLayout  TextStaticLayout 
                = new PaintCodeStaticLayout();
        }
		
        /// <summary>
        /// Keeps a PaintCodeLinearGradient next to the bezier path, so this icon's fill is a
        /// gradient object held in the cache instead of a plain colour.
        /// </summary>
        internal static class CacheForUserLocation
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  UserLocationBezierRect 
                = new RectF();
            internal static Path  UserLocationBezierPath 
                = new Path();
            internal static PaintCodeLinearGradient UserLocationBezierPathGradient
                = new PaintCodeLinearGradient();
        }
		
        /// <summary>
        /// Keeps a rectangle and a logo path as separate pieces within one 300 by 300 design frame.
        /// </summary>
        internal static class CacheForFacebook
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  RectangleRect 
                = new RectF();
            internal static Path  RectanglePath 
                = new Path();
            internal static RectF  FacebookButtonfacebookLogoRect 
                = new RectF();
            internal static Path  FacebookButtonfacebookLogoPath 
                = new Path();
        }
		
        /// <summary>
        /// Holds one oval plus two letter-shaped paths, each with its own rect, all in the same 300
        /// by 300 design frame.
        /// </summary>
        internal static class CacheForOrView
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  RViewRect 
                = new RectF();
            internal static Path  RViewPath 
                = new Path();
            internal static RectF  OViewRect 
                = new RectF();
            internal static Path  OViewPath 
                = new Path();
        }
		
        /// <summary>
        /// One bezier path and its rect in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForLogIn
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Holds the largest set of pieces in this file: a pencil bezier, a main bezier and five
        /// numbered rectangles, each with its own rect and path, all sharing one Paint and one
        /// resized frame.
        /// </summary>
        internal static class CacheForSignUp
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  PencilBezierRect 
                = new RectF();
            internal static Path  PencilBezierPath 
                = new Path();
            internal static RectF  RectangleOneRect 
                = new RectF();
            internal static Path  RectangleOnePath 
                = new Path();
            internal static RectF  MainBezierRect 
                = new RectF();
            internal static Path  MainBezierPath 
                = new Path();
            internal static RectF  RectangleTwoRect 
                = new RectF();
            internal static Path  RectangleTwoPath 
                = new Path();
            internal static RectF  RectangleThreeRect 
                = new RectF();
            internal static Path  RectangleThreePath 
                = new Path();
            internal static RectF  RectangleFourRect 
                = new RectF();
            internal static Path  RectangleFourPath 
                = new Path();
            internal static RectF  RectangleFiveRect 
                = new RectF();
            internal static Path  RectangleFivePath 
                = new Path();
        }
		
        /// <summary>
        /// An oval behind a car bezier, both in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForVehicleMarker
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  CarBezierRect 
                = new RectF();
            internal static Path  CarBezierPath 
                = new Path();
        }
		
        /// <summary>
        /// An oval plus one bezier path in a 300 by 300 design frame; the same layout appears in
        /// CacheForContactNumber and CacheForPromocode.
        /// </summary>
        internal static class CacheForEmailIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Holds nine oval pieces (Oval, Oval2 through Oval9) plus one bezier, each with its own
        /// rect and path; the numbering does not follow declaration order, as Oval9 is declared
        /// first.
        /// </summary>
        internal static class CacheForPassword
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  Oval9Rect 
                = new RectF();
            internal static Path  Oval9Path 
                = new Path();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  Oval2Rect 
                = new RectF();
            internal static Path  Oval2Path 
                = new Path();
            internal static RectF  Oval3Rect 
                = new RectF();
            internal static Path  Oval3Path 
                = new Path();
            internal static RectF  Oval4Rect 
                = new RectF();
            internal static Path  Oval4Path 
                = new Path();
            internal static RectF  Oval5Rect 
                = new RectF();
            internal static Path  Oval5Path 
                = new Path();
            internal static RectF  Oval6Rect 
                = new RectF();
            internal static Path  Oval6Path 
                = new Path();
            internal static RectF  Oval7Rect 
                = new RectF();
            internal static Path  Oval7Path 
                = new Path();
            internal static RectF  Oval8Rect 
                = new RectF();
            internal static Path  Oval8Path 
                = new Path();
        }
		
        /// <summary>
        /// Outline, body and head paths in a 300 by 300 design frame;
        /// CacheForDriverPhotoPlaceHolder declares the same member names and sizes but keeps
        /// separate instances.
        /// </summary>
        internal static class CacheForUser
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OutlineViewRect 
                = new RectF();
            internal static Path  OutlineViewPath 
                = new Path();
            internal static RectF  BodyViewRect 
                = new RectF();
            internal static Path  BodyViewPath 
                = new Path();
            internal static RectF  HeadViewRect 
                = new RectF();
            internal static Path  HeadViewPath 
                = new Path();
        }
		
        /// <summary>
        /// Same layout as CacheForUser, held in its own static objects so drawing one icon never
        /// touches the other's state.
        /// </summary>
        internal static class CacheForDriverPhotoPlaceHolder
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OutlineViewRect 
                = new RectF();
            internal static Path  OutlineViewPath 
                = new Path();
            internal static RectF  BodyViewRect 
                = new RectF();
            internal static Path  BodyViewPath 
                = new Path();
            internal static RectF  HeadViewRect 
                = new RectF();
            internal static Path  HeadViewPath 
                = new Path();
        }
		
        /// <summary>
        /// Oval plus bezier layout, matching CacheForEmailIcon and CacheForPromocode.
        /// </summary>
        internal static class CacheForContactNumber
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Oval plus bezier layout, kept apart from CacheForPromocodeMenuIcon, which holds a single
        /// bezier.
        /// </summary>
        internal static class CacheForPromocode
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  OvalRect 
                = new RectF();
            internal static Path  OvalPath 
                = new Path();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// A single shape path in a 300 by 300 design frame, like most of the menu icon caches that
        /// follow.
        /// </summary>
        internal static class CacheForProfileMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  ProfileMenuIconShapeRect 
                = new RectF();
            internal static Path  ProfileMenuIconShapePath 
                = new Path();
        }
		
        /// <summary>
        /// Single bezier path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForLogoutMenuCanvas
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Single shape path; the member names are spelled as they stand here.
        /// </summary>
        internal static class CacheForCallOperatorMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  CallOpeartoeMenuIconShapeRect 
                = new RectF();
            internal static Path  CallOpeartoeMenuIconShapePath 
                = new Path();
        }
		
        /// <summary>
        /// Single bezier path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForAboutMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Single shape path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForFavouritesMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  FavouritesShapeRect 
                = new RectF();
            internal static Path  FavouritesShapePath 
                = new Path();
        }
		
        /// <summary>
        /// Single shape path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForSettingsMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  SettingMenuIconShapeRect 
                = new RectF();
            internal static Path  SettingMenuIconShapePath 
                = new Path();
        }
		
        /// <summary>
        /// Single bezier path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForPromocodeMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  BezierRect 
                = new RectF();
            internal static Path  BezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Single car bezier in a 300 by 300 design frame, kept apart from the car path in
        /// CacheForVehicleMarker.
        /// </summary>
        internal static class CacheForBookATaxiMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  CarBezierRect 
                = new RectF();
            internal static Path  CarBezierPath 
                = new Path();
        }
		
        /// <summary>
        /// Single view path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForBookingMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  ViewRect 
                = new RectF();
            internal static Path  ViewPath 
                = new Path();
        }
        /// <summary>
        /// Single grouped path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  MenuIconCanvasmenuIconGroupRect 
                = new RectF();
            internal static Path  MenuIconCanvasmenuIconGroupPath 
                = new Path();
        }
        /// <summary>
        /// Single path in a 300 by 300 design frame.
        /// </summary>
        internal static class CacheForHomeMenuIcon
        {
        
            internal static Paint  Paint 
                = new Paint();
            internal static RectF  OriginalFrame 
                = new RectF(0, 0, 300, 300);
            internal static RectF  ResizedFrame 
                = new RectF();
            internal static RectF  HomeMenuPathRect 
                = new RectF();
            internal static Path  HomeMenuPathPath 
                = new Path();
        }

        /// <summary>
        /// Backing field for ImageOfMapAccessory; while it is non-null that method returns it
        /// unchanged, and since it is internal, other code in the assembly setting it to null makes
        /// the next call build and draw a new bitmap.
        /// </summary>
        internal static Bitmap imageOfMapAccessory;


        /// <summary>
        /// Writes into result the frame that rect should occupy inside target under the given
        /// behaviour; rect and target are only read, and result is overwritten in place, so the
        /// caller supplies and owns it. Every scaled result is centred on the target's centre.
        /// </summary>
        public static void ResizingBehaviorApply(ResizingBehavior behavior, RectF rect, RectF target, RectF result)
        {
            // When rect already equals target no scaling is needed, and the method falls through
            // to copy rect into result unchanged.
            int equality = rect.Equals(target) ? 1 : 0;
            // A null target also skips scaling, so result becomes a plain copy of rect.
            if (equality <= 0 && target != null)
            {
                // Stretch ignores proportions and takes the target exactly, so a 185 by 300 rect
                // into a 100 by 100 target becomes 100 by 100.
                if (behavior == ResizingBehavior.Stretch)
                {
                    result.Set(target);
                    return;
                }
                // Math.Abs keeps the ratios positive even if a frame has left greater than right
                // or top greater than bottom, giving a negative width or height.
                float xRatio = Math.Abs(target.Width() / rect.Width());
                float yRatio = Math.Abs(target.Height() / rect.Height());
                float scalingFactor = 0f;
                // AspectFit takes the smaller ratio so the whole rect fits inside; AspectFill
                // takes the larger so the rect covers the target and overflows on one axis; Center
                // keeps the original size.
                switch (behavior)
                {
                    case ResizingBehavior.AspectFit:
                        scalingFactor = Math.Min(xRatio, yRatio);
                        break;
                    case ResizingBehavior.AspectFill:
                        scalingFactor = Math.Max(xRatio, yRatio);
                        break;
                    case ResizingBehavior.Center:
                        scalingFactor = 1f;
                        break;
                    // Any other behaviour value leaves scalingFactor at 0, so the result collapses
                    // to a zero-size frame at the target's centre.
                    default:
                        break;
                }
                // Example with AspectFill, a 185 by 300 rect and a 100 by 100 target: the factor
                // is 100/185, about 0.54, giving about 100 by 162.2.
                float newWidth = Math.Abs(rect.Width() * scalingFactor);
                float newHeight = Math.Abs(rect.Height() * scalingFactor);
                // Centres the scaled size on the target: continuing the AspectFill example, the
                // top is 50 - 81.1, about -31.1, and the bottom about 131.1, so the frame spills
                // past the target vertically. Under Center a rect larger than the target spills
                // past it in the same way.
                result.Set(target.CenterX() - newWidth / 2, target.CenterY() - newHeight / 2, target.CenterX() + newWidth / 2, target.CenterY() + newHeight / 2);
                return;
            }
            result.Set(rect);
		}
    }
}
