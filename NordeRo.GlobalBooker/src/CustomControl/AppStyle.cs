/*
 * Renders vector icons onto Android canvases, either onto a canvas the caller supplies or into a
 * new ARGB bitmap. The bin icon is built from fixed paths in a 300 by 300 design space. Every
 * other Draw method hands its icon's cached paint and frames to one shared routine, which maps the
 * icon's design frame onto the target and strokes that frame's outline. ImageOf methods allocate a
 * bitmap, wrap it in a canvas, call the matching Draw overload and return the bitmap. Each drawing
 * step writes into static per-icon cache objects, so two draws of one icon running at once would
 * overwrite each other's paint and frame state.
 */
using System;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace NordeRo.GlobalBooker.CustomControl
{
	public partial class AppStyle
    {
    	/// <summary>
    	/// Draws the bin icon fitted into targetFrame as one fill colour. The paint, paths and
    	/// rects come from CacheForDeleteIcon and are overwritten on each call. The canvas matrix
    	/// is the same on return as on entry.
    	/// </summary>
    	public static void DrawDeleteIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor)
            {
                // General Declarations
                Paint paint = CacheForDeleteIcon.Paint;
         
                //// Resize to Target Frame
                canvas.Save();
                // The frame here is the cached rect that ResizingBehaviorApply writes its result
                // into below. Because it comes from the cache, anything else holding a reference
                // to it will see it change on each draw.
                RectF resizedFrame =  CacheForDeleteIcon.ResizedFrame;
                // resizedFrame is passed in here and its edges are read only afterwards, so this
                // call has to stay ahead of the translate and scale.
                ResizingBehaviorApply (resizing, CacheForDeleteIcon.OriginalFrame, targetFrame, resizedFrame);
                // Translate comes before scale so the offset stays in target pixels. The other way
                // round, the offset would itself be multiplied by the design-space factor.
                canvas.Translate (resizedFrame.Left, resizedFrame.Top);
                // Path coordinates are in a 300 by 300 design space, and this scale maps them onto
                // the resized frame. For a 48 by 48 frame the factor is 0.16, so the lid edge at x
                // 246.48 lands 39.4 pixels right of the frame's left. X and y scale separately, so
                // the drawn proportions follow whatever frame ResizingBehaviorApply leaves in
                // resizedFrame.
                canvas.Scale (resizedFrame.Width () / 300.0f, resizedFrame.Height () / 300.0f);
         
         
                //// Bezier Drawing
                RectF bezierRect = CacheForDeleteIcon.BezierRect;
                // These bounds match the outline's outer extent. 35.39 + 229.22 = 264.61 is its
                // rightmost x, and 5 + 290 = 295 is its lowest y, so the rect spans the whole bin
                // from the handle top to the body bottom.
                bezierRect.Set (35.39f, 5, 35.39f + 229.22f, 5 + 290);
                // Like the paint, this path object is shared by all calls. Two draws of the bin on
                // different threads at once would rebuild it under each other.
                Path bezierPath = CacheForDeleteIcon.BezierPath;
                // The path comes from the cache and is rebuilt on every draw. Reset clears the
                // contours of an earlier call; without it each call would append another copy.
                bezierPath.Reset();
                // The outline is built from four contours. The first three (the lid band, the body
                // interior and the handle slot) run opposite to the fourth, outer one, so under
                // the path's winding fill they cut holes. Reversing any one of them would fill
                // that area solid.
                bezierPath.MoveTo (246.48f, 73.29f);
                // Lid band hole: x 53.52 to 246.48 and y 57.12 to 73.29. That is 18.13 units in
                // from the outer lid's left and right edges (35.39 and 264.61) and 17.97 below its
                // top (39.15).
                bezierPath.LineTo (53.52f, 73.29f);
                bezierPath.LineTo (53.52f, 58.92f);
                // The two short cubics round the band's upper corners over only about 1.6 to 1.8
                // units (53.52 to 55.16 across, 58.92 to 57.12 down), far tighter than the outer
                // lid's corners of about 19.8.
                bezierPath.CubicTo (53.52f, 57.77f, 54.01f, 57.12f, 55.16f, 57.12f);
                bezierPath.LineTo (244.84f, 57.12f);
                bezierPath.CubicTo (245.99f, 57.12f, 246.48f, 57.77f, 246.48f, 58.92f);
                bezierPath.LineTo (246.48f, 73.29f);
                bezierPath.Close ();
                // Body interior hole: x 70.52 to 229.49 and y 91.27 to 277.03. Against the outer
                // body (52.54 to 247.62 across, down to 295), this leaves walls of 17.98 on the
                // left, 18.13 on the right and 17.97 at the bottom.
                bezierPath.MoveTo (229.49f, 275.39f);
                bezierPath.CubicTo (229.49f, 276.54f, 228.99f, 277.03f, 227.85f, 277.03f);
                bezierPath.LineTo (72.15f, 277.03f);
                bezierPath.CubicTo (71.01f, 277.03f, 70.52f, 276.54f, 70.52f, 275.39f);
                // The hole's top edge is at y 91.27, the height where the outline steps in from
                // the lid to the body. The lid band hole ends at 73.29, so the 17.98-unit strip
                // between them stays filled as the lid's lower edge.
                bezierPath.LineTo (70.52f, 91.27f);
                bezierPath.LineTo (229.49f, 91.27f);
                bezierPath.LineTo (229.49f, 275.39f);
                bezierPath.Close ();
                // Handle slot hole: 75.98 units wide (112.01 to 187.99) and 16.18 tall (22.97 to
                // 39.15). Its bottom is at y 39.15, where the outline turns from handle to lid.
                // Its sides are 17.97 and 18.13 in from the handle's outer sides at 94.04 and
                // 206.12.
                bezierPath.MoveTo (112.01f, 22.97f);
                bezierPath.LineTo (187.99f, 22.97f);
                bezierPath.LineTo (187.99f, 39.15f);
                bezierPath.LineTo (112.01f, 39.15f);
                bezierPath.LineTo (112.01f, 22.97f);
                bezierPath.Close ();
                // This is the outer outline of handle, lid and body together. It runs left along
                // the top, down the left side, right along the bottom and back up, and that
                // direction is what turns the three earlier contours into holes.
                bezierPath.MoveTo (244.84f, 39.15f);
                // From the lid's top right, the outline runs left to the handle's right side at x
                // 206.12, then climbs to y 13.99 before the rounded top corner.
                bezierPath.LineTo (206.12f, 39.15f);
                bezierPath.LineTo (206.12f, 13.99f);
                // This cubic rounds the handle's top right corner, 9.15 units across (206.12 to
                // 196.97) and 8.99 down (13.99 to 5). The next two cubics move to y 5.33 and back
                // to 5, a change of only 0.33 units.
                bezierPath.CubicTo (206.12f, 8.92f, 202.04f, 5, 196.97f, 5);
                bezierPath.CubicTo (196.48f, 5, 196.15f, 5.16f, 195.99f, 5.33f);
                bezierPath.CubicTo (195.83f, 5.16f, 195.5f, 5, 195.34f, 5);
                // The handle's top edge lies on y 5, the smallest y in the path. The points at
                // 104.33, 103.68 and 103.03 all sit on that line, so they add segments but no
                // corner.
                bezierPath.LineTo (104.33f, 5);
                bezierPath.LineTo (103.68f, 5);
                bezierPath.LineTo (103.03f, 5);
                // This mirrors the right corner: an 8.99 by 8.99 cubic from (103.03, 5) down to
                // the handle's left side at (94.04, 13.99).
                bezierPath.CubicTo (97.96f, 5, 94.04f, 8.92f, 94.04f, 13.99f);
                bezierPath.LineTo (94.04f, 39.15f);
                // At y 39.15 the outline leaves the handle and runs left along the lid's top to x
                // 55.16. The following cubic rounds the lid's top left corner down to (35.39,
                // 58.92), about 19.8 units each way.
                bezierPath.LineTo (55.16f, 39.15f);
                bezierPath.CubicTo (44.05f, 39.15f, 35.39f, 47.81f, 35.39f, 58.92f);
                // The left edge is split at y 73.29, the bottom of the lid band hole. The two
                // collinear segments still draw one straight side from 58.92 to 91.27.
                bezierPath.LineTo (35.39f, 73.29f);
                bezierPath.LineTo (35.39f, 91.27f);
                // At y 91.27 the outline steps in from the lid's left edge (35.39) to the body's
                // (52.54). The lid therefore overhangs the body by 17.15 units on this side and by
                // 16.99 on the right (264.61 - 247.62).
                bezierPath.LineTo (52.54f, 91.27f);
                bezierPath.LineTo (52.54f, 275.39f);
                // The body's bottom corners are rounded by about 19.6 units (52.54 to 72.15
                // across, 275.39 to 295 down), close to the lid's outer corners. The bottom edge
                // at y 295 is the path's largest y.
                bezierPath.CubicTo (52.54f, 286.51f, 61.04f, 295, 72.15f, 295);
                bezierPath.LineTo (227.85f, 295);
                bezierPath.CubicTo (238.96f, 295, 247.62f, 286.51f, 247.62f, 275.39f);
                // The outline goes up the body's right side to 91.27 and out to the lid's right
                // edge at 264.61. It then rises past 73.29 to the rounded top right corner, which
                // ends where this contour began at (244.84, 39.15).
                bezierPath.LineTo (247.62f, 91.27f);
                bezierPath.LineTo (264.61f, 91.27f);
                bezierPath.LineTo (264.61f, 73.29f);
                bezierPath.LineTo (264.61f, 58.92f);
                bezierPath.CubicTo (264.61f, 47.81f, 255.95f, 39.15f, 244.84f, 39.15f);
                // The last cubic already ends on the contour's start point, so Close adds no
                // visible segment here. It only marks the contour as closed.
                bezierPath.Close ();
                // Reset returns the shared paint to its defaults before each shape. Flags is then
                // assigned rather than or-ed, so anti-aliasing is the only flag left on.
                paint.Reset();
                paint.Flags = PaintFlags.AntiAlias;
                // Fill style paints the whole interior that the path's winding rule selects,
                // rather than tracing edges. That is why the holes depend on contour direction and
                // not on any stroke width.
                paint.SetStyle (Paint.Style.Fill);
                // Color(int) reads the value as packed ARGB, so the alpha byte must be set.
                // 0xFF2196F3 draws opaque blue, while 0x2196F3 has alpha 0 and draws nothing.
                paint.Color = new Color (fillColor);
                // The path is drawn through the translated and scaled matrix. Its design-space
                // numbers land inside the resized frame without being changed themselves.
                canvas.DrawPath(bezierPath, paint);
         
         
                //// RectangleAndLinepieceBasic Drawing
                RectF rectangleRect = CacheForDeleteIcon.RectangleRect;
                // Right and bottom are given as left plus width and top plus height: 182.92 +
                // 18.15 = 201.07 and 112.37 + 148.65 = 261.02. The three bars share top, width and
                // height and sit about 41.8 units apart. They lie inside the body hole (70.52 to
                // 229.49 across, 91.27 to 277.03 down), so they show as solid strips within the
                // outline.
                rectangleRect.Set(182.92f, 112.37f, 182.92f + 18.15f, 112.37f + 148.65f);
                // Each bar is rebuilt from its rect's four corners: left-top, right-top,
                // right-bottom, left-bottom. With y growing downward, that order runs clockwise on
                // screen.
                Path rectanglePath = CacheForDeleteIcon.RectanglePath;
                rectanglePath.Reset();
                rectanglePath.MoveTo (rectangleRect.Left, rectangleRect.Top);
                rectanglePath.LineTo (rectangleRect.Right, rectangleRect.Top);
                rectanglePath.LineTo (rectangleRect.Right, rectangleRect.Bottom);
                rectanglePath.LineTo (rectangleRect.Left, rectangleRect.Bottom);
                // The bars are separate paths drawn after the outline, so they paint on top of it.
                // The winding of the bin outline has no effect on them.
                rectanglePath.Close ();
                // Each bar repeats the full paint setup, so any setting changed on the shared
                // paint for one shape cannot carry over into the next.
                paint.Reset();
                paint.Flags = PaintFlags.AntiAlias;
                paint.SetStyle (Paint.Style.Fill);
                paint.Color = new Color (fillColor);
                canvas.DrawPath(rectanglePath, paint);
         
         
                //// Rectangle2AndLinepieceBasic Drawing
                RectF rectangle2Rect =  CacheForDeleteIcon.Rectangle2Rect;
                // Middle bar: x 141.07 to 159.22, centred at 150.15, within 0.15 of the design
                // centre at 150. The gaps to its neighbours are 23.70 (159.22 to 182.92) and 23.65
                // (117.42 to 141.07).
                rectangle2Rect.Set(141.07f, 112.37f, 141.07f + 18.15f, 112.37f + 148.65f);
                Path rectangle2Path =  CacheForDeleteIcon.Rectangle2Path;
                rectangle2Path.Reset();
                rectangle2Path.MoveTo (rectangle2Rect.Left, rectangle2Rect.Top);
                rectangle2Path.LineTo (rectangle2Rect.Right, rectangle2Rect.Top);
                rectangle2Path.LineTo (rectangle2Rect.Right, rectangle2Rect.Bottom);
                rectangle2Path.LineTo (rectangle2Rect.Left, rectangle2Rect.Bottom);
                rectangle2Path.Close ();
                paint.Reset();
                paint.Flags = PaintFlags.AntiAlias;
                paint.SetStyle (Paint.Style.Fill);
                paint.Color = new Color (fillColor);
                canvas.DrawPath(rectangle2Path, paint);
         
         
                //// Rectangle3AndLinepieceBasic Drawing
                RectF rectangle3Rect =  CacheForDeleteIcon.Rectangle3Rect;
                // The leftmost bar starts 28.75 units in from the hole's left edge (99.27 -
                // 70.52). The rightmost bar ends 28.42 units from its right edge (229.49 -
                // 201.07), so the row is close to centred.
                rectangle3Rect.Set(99.27f, 112.37f, 99.27f + 18.15f, 112.37f + 148.65f);
                Path rectangle3Path =  CacheForDeleteIcon.Rectangle3Path;
                rectangle3Path.Reset();
                rectangle3Path.MoveTo (rectangle3Rect.Left, rectangle3Rect.Top);
                rectangle3Path.LineTo (rectangle3Rect.Right, rectangle3Rect.Top);
                rectangle3Path.LineTo (rectangle3Rect.Right, rectangle3Rect.Bottom);
                rectangle3Path.LineTo (rectangle3Rect.Left, rectangle3Rect.Bottom);
                rectangle3Path.Close ();
                paint.Reset();
                paint.Flags = PaintFlags.AntiAlias;
                paint.SetStyle (Paint.Style.Fill);
                paint.Color = new Color (fillColor);
                // The left bar is drawn last. The three bars don't overlap, so the order they are
                // drawn in doesn't change the pixels.
                canvas.DrawPath(rectangle3Path, paint);
         
               // This pairs with the Save before the resize and undoes the translate and scale,
               // leaving the caller's canvas matrix as it was.
               canvas.Restore ();
            }

    
        

        /// <summary>
        /// The outer colour here is a PaintCodeGradient, not an int, and is handed to
        /// DrawUserLocation unchanged.
        /// </summary>
        public static Bitmap ImageOfUserLocation(RectF targetFrame, PaintCodeGradient userLocationOuterFillColor)
        {
            // The bitmap is sized by the frame's Right and Bottom, not its Width and Height, so an
            // offset frame leaves an empty margin. For (10, 10, 60, 60) the bitmap is 60 by 60 and
            // the icon is fitted into the 50 by 50 area at (10, 10). The casts truncate, so 47.9
            // becomes 47. A Right or Bottom below 1 gives a zero size, which CreateBitmap rejects
            // with an exception.
            Bitmap markerImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            // The canvas wraps the new bitmap, so each draw on it writes that bitmap's pixels.
            // Only the bitmap is returned; the canvas is not kept.
            Canvas markerCanvas = new Canvas(markerImage);

            // Every framed wrapper fixes the behaviour at AspectFit. A caller needing another
            // behaviour has to call the Draw method directly.
            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // The gradient is passed through as given. DrawUserLocation turns it into the shader
            // that colours the outline.
            DrawUserLocation(markerCanvas, targetFrame, resizedBehavior,userLocationOuterFillColor);
            
            // Each call returns a new bitmap that the caller then owns. At Argb8888 it costs 4
            // bytes per pixel, so a 48 by 48 icon takes 9,216 bytes.
            return markerImage;
        }

        /// <summary>
        /// Wrappers without a frame always produce a 300 by 300 bitmap (360,000 bytes). The Draw
        /// call gets no frame or resizing, so any scaling for the screen is left to the caller.
        /// </summary>
        public static Bitmap ImageOfFacebook(int facebookIconTextColor, int facebookButtonColor)
        {
            // The frameless DrawFacebook overload used here has no target frame of its own.
            // Anything it places beyond 300 in either direction is clipped at the bitmap's edge.
            Bitmap facebookImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas facebookCanvas = new Canvas(facebookImage);

           
            // This is the three-argument overload, not the framed one. It uses the icon's own
            // design frame as the target, with Stretch.
            DrawFacebook(facebookCanvas, facebookIconTextColor,facebookButtonColor);

            return facebookImage;
        }

        /// <summary>
        /// Renders the or-view icon frameless into a 300 by 300 bitmap. The colours go through in
        /// the order DrawOrView declares them, fill before text.
        /// </summary>
        public static Bitmap ImageOfOrView(int fillColor,int textColor)
        {
            Bitmap orGoogleViewImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas orGoogleViewCanvas = new Canvas(orGoogleViewImage);

            // With no frame passed, the two-colour DrawOrView overload that fixes Stretch is the
            // one called.
            DrawOrView(orGoogleViewCanvas, fillColor, textColor);

            return orGoogleViewImage;
        }

        /// <summary>
        /// DrawLogIn has two overloads. The two-argument call below picks the frameless one, which
        /// is placed by the icon's own design frame.
        /// </summary>
        public static Bitmap ImageOfLogIn(int fillColor)
        {
            Bitmap loginImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas loginCanvas = new Canvas(loginImage);
            // Only the fill colour is taken, matching the frameless DrawLogIn signature.
            DrawLogIn(loginCanvas, fillColor);

            return loginImage;
        }
        /// <summary>
        /// Both colours are packed ARGB ints passed through in this order, fill then inner fill.
        /// </summary>
        public static Bitmap ImageOfVehicleMarker(RectF targetFrame, int fillColor, int innerFillColor)
        {
            // As in ImageOfUserLocation, Right and Bottom set the size. A frame at (0, 0, 40, 56)
            // gives a 40 by 56 bitmap with no margin, while (8, 8, 48, 64) gives a 48 by 64 bitmap
            // with the icon fitted into its lower right 40 by 56.
            Bitmap markerImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas markerCanvas = new Canvas(markerImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // AspectFit is handed on to ResizingBehaviorApply inside the shared outline routine,
            // which decides how the design frame sits in targetFrame.
            DrawVehicleMarker(markerCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return markerImage;
        }
        /// <summary>
        /// Renders the email icon frameless into a 300 by 300 bitmap, with fill colour then inner
        /// colour.
        /// </summary>
        public static Bitmap ImageOfEmailIcon(int fillColor, int innerFillColor)
        {
            Bitmap emailImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas emailCanvas = new Canvas(emailImage);
            // This calls the frameless DrawEmailIcon overload, which takes no ResizingBehavior and
            // supplies Stretch itself.
            DrawEmailIcon(emailCanvas, fillColor, innerFillColor);

            return emailImage;
        }

        /// <summary>
        /// Renders the password icon frameless into a fresh 300 by 300 bitmap on every call. A
        /// caller that shows it repeatedly can keep the returned bitmap instead of calling again.
        /// </summary>
        public static Bitmap ImageOfPassword(int fillColor, int innerFillColor)
        {
            Bitmap passwordImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas passwordCanvas = new Canvas(passwordImage);
            // Colours go through in declared order, fill then inner, to the frameless DrawPassword
            // overload.
            DrawPassword(passwordCanvas, fillColor, innerFillColor);

            return passwordImage;
           
        }
        /// <summary>
        /// Renders the user icon frameless into a 300 by 300 bitmap.
        /// </summary>
        public static Bitmap ImageOfUser(int fillColor, int innerFillColor)
        {
            Bitmap userImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas userCanvas = new Canvas(userImage);
            // No frame is passed, so the two-colour DrawUser overload that fixes Stretch handles
            // the draw.
            DrawUser(userCanvas, fillColor, innerFillColor);

            return userImage;

        }
        /// <summary>
        /// Only one colour is taken, passed to DrawDriverPlaceHolder as its inner fill.
        /// </summary>
        public static Bitmap ImageOfDriverPlaceHolder(int innerFillColor) {

            Bitmap driverPlaceHolderImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas driverPlaceHolderCanvas = new Canvas(driverPlaceHolderImage);
            // The draw goes through CacheForDriverPhotoPlaceHolder, whose design frame also serves
            // as the target.
            DrawDriverPlaceHolder(driverPlaceHolderCanvas,innerFillColor);

            return driverPlaceHolderImage;
        }

        /// <summary>
        /// Renders the contact-number icon frameless into a 300 by 300 bitmap, fill colour then
        /// inner colour.
        /// </summary>
        public static Bitmap ImageOfContactNumber(int fillColor, int innerFillColor)
        {
            Bitmap contactImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas contactCanvas = new Canvas(contactImage);
            DrawContactNumber(contactCanvas, fillColor, innerFillColor);

            return contactImage;
        }

        /// <summary>
        /// Renders the promo-code icon frameless into a 300 by 300 bitmap, fill colour then inner
        /// colour.
        /// </summary>
        public static Bitmap ImageOfPromocode(int fillColor, int innerFillColor)
        {
            Bitmap promoCodeImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas promoCodeCanvas = new Canvas(promoCodeImage);
            DrawPromocode(promoCodeCanvas, fillColor, innerFillColor);

            return promoCodeImage;
        }

        /// <summary>
        /// Framed menu-icon wrappers from here on share one shape: the bitmap is sized to the
        /// frame's right and bottom, the behaviour is AspectFit, and one colour is passed on.
        /// </summary>
        public static Bitmap ImageOfProfileMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap profileMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas profileMenuIconCanvas = new Canvas(profileMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // The menu colour becomes the stroke colour in DrawProfileMenuIcon.
            DrawProfileMenuIcon(profileMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return profileMenuIconImage;
        }

        /// <summary>
        /// Despite the name ending in Canvas, this returns a bitmap. The canvas is local and is
        /// dropped once the draw is done.
        /// </summary>
        public static Bitmap ImageOfLogoutMenuCanvas(RectF targetFrame, int logoutMenuIconColor)
        {
            Bitmap logoutMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas logoutMenuIconCanvas = new Canvas(logoutMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // The local canvas wraps the new bitmap, so the drawing lands in the bitmap this
            // method returns.
            DrawLogoutMenuCanvas(logoutMenuIconCanvas, targetFrame, resizedBehavior, logoutMenuIconColor);


            return logoutMenuIconImage;
        }

        /// <summary>
        /// Renders the call-operator menu icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfCallOperatorMenuIcon(RectF targetFrame, int menuIconColor) {

            // The casts truncate. For targetFrame (0, 0, 24.9, 24.9) the bitmap is 24 by 24, while
            // the icon is fitted into the full 24.9 frame, so anything drawn past 24 is clipped.
            Bitmap callOperatorMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas callOperatorMenuIconCanvas= new Canvas(callOperatorMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawCallOperatorMenuIcon(callOperatorMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return callOperatorMenuIconImage;
        }

        /// <summary>
        /// Renders the about menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfAboutMenuIcon(RectF targetFrame, int menuIconColor)
        {

            Bitmap aboutMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas aboutMenuIconCanvas = new Canvas(aboutMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // DrawAboutMenuIcon strokes its frame using the menu colour as the stroke colour.
            DrawAboutMenuIcon(aboutMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return aboutMenuIconImage;
        }

        /// <summary>
        /// Renders the favourites menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfFavouritesMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap favouritesMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas favouritesMenuIconCanvas = new Canvas(favouritesMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawFavouritesMenuIcon(favouritesMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return favouritesMenuIconImage;
        }

        /// <summary>
        /// Renders the settings menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfSettingsMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap settingsMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas settingsMenuIconCanvas = new Canvas(settingsMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawSettingsMenuIcon(settingsMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return settingsMenuIconImage;
        }

        /// <summary>
        /// Renders the promo-code menu icon fitted into targetFrame. This is separate from
        /// ImageOfPromocode, which is frameless and takes two colours.
        /// </summary>
        public static Bitmap ImageOfPromocodeMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap promocodeMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas promocodeMenuIconCanvas = new Canvas(promocodeMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawPromocodeMenuIcon(promocodeMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);


            return promocodeMenuIconImage;
        }

        /// <summary>
        /// Renders the book-a-taxi menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfBookATaxiMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap bookATaxiMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas bookATaxiMenuIconCanvas = new Canvas(bookATaxiMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawBookATaxiMenuIcon(bookATaxiMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return bookATaxiMenuIconImage;
        }
        /// <summary>
        /// Renders the booking menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfBookingMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap bookingMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas bookingMenuIconCanvas = new Canvas(bookingMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawBookingMenuIcon(bookingMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return bookingMenuIconImage;
        }
        /// <summary>
        /// The same AspectFit rendering as the other framed menu icons, coloured by
        /// menuButtonColor.
        /// </summary>
        public static Bitmap ImageOfMenuIcon(RectF targetFrame, int menuButtonColor)
        {
            Bitmap menuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas homeMenuIconCanvas = new Canvas(menuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // The local name says home, but the call draws the general menu icon through
            // CacheForMenuIcon.
            DrawMenuIcon(homeMenuIconCanvas, targetFrame, resizedBehavior, menuButtonColor);

            return menuIconImage;
        }
        /// <summary>
        /// Renders the home menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfHomeMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap homeMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas homeMenuIconCanvas = new Canvas(homeMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawHomeMenuIcon(homeMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return homeMenuIconImage;
        }
        /// <summary>
        /// Renders the share menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfShareMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap shareMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas shareMenuIconCanvas = new Canvas(shareMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawShareMenuIcon(shareMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);

            return shareMenuIconImage;
        }

        /// <summary>
        /// Renders the ride-pay menu icon fitted into targetFrame. This is separate from
        /// ImageOfRidePayCarousel, which uses its own cache.
        /// </summary>
        public static Bitmap ImageOfRidePayMenuIcon(RectF targetFrame, int menuIconColor) {

            Bitmap ridePayMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas ridePayMenuIconCanvas = new Canvas(ridePayMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawRidePayMenuIcon(ridePayMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);


            return ridePayMenuIconImage;
        }

        /// <summary>
        /// Renders the parent-tracker menu icon fitted into targetFrame, in menuIconColor.
        /// </summary>
        public static Bitmap ImageOfParentTrackerMenuIcon(RectF targetFrame, int menuIconColor)
        {
            Bitmap parentTrackerMenuIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas parentTrackerMenuIconCanvas = new Canvas(parentTrackerMenuIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawParentTrackerMenuIcon(parentTrackerMenuIconCanvas, targetFrame, resizedBehavior, menuIconColor);


            return parentTrackerMenuIconImage;

        }
        /// <summary>
        /// Renders the terms icon frameless into a 300 by 300 bitmap, fill colour then inner
        /// colour.
        /// </summary>
        public static Bitmap ImageOfTermsNConditionIcon(int fillColor, int innerFillColor) {

            Bitmap termsNConditionImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas termsNConditionCanvas = new Canvas(termsNConditionImage);
            // The three-argument DrawTermsNConditionIcon overload fixes Stretch and the icon's own
            // design frame as target.
            DrawTermsNConditionIcon(termsNConditionCanvas, fillColor, innerFillColor);

            return termsNConditionImage;
        }

        /// <summary>
        /// Renders the privacy-policy icon frameless into a 300 by 300 bitmap, fill colour then
        /// inner colour.
        /// </summary>
        public static Bitmap ImageOfPrivacyPolicyIcon(int fillColor, int innerFillColor)
        {

            Bitmap privacyPolicyImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas privacyPolicyCanvas = new Canvas(privacyPolicyImage);
            DrawPrivacyPolicyIcon(privacyPolicyCanvas, fillColor,  innerFillColor);

            return privacyPolicyImage;
        }

        /// <summary>
        /// Renders the disclaimer icon frameless into a 300 by 300 bitmap, fill colour then inner
        /// colour.
        /// </summary>
        public static Bitmap ImageOfDisclaimerIcon(int fillColor, int innerFillColor)
        {

            Bitmap disclaimerImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas disclaimerCanvas = new Canvas(disclaimerImage);
            DrawDisclaimerIcon(disclaimerCanvas, fillColor, innerFillColor);

            return disclaimerImage;
        }

        /// <summary>
        /// Renders the rate-app icon frameless into a 300 by 300 bitmap, fill colour then inner
        /// colour.
        /// </summary>
        public static Bitmap ImageOfRateAppIcon(int fillColor, int innerFillColor)
        {

            Bitmap rateAppImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas rateAppCanvas = new Canvas(rateAppImage);
            DrawRateAppIcon(rateAppCanvas, fillColor, innerFillColor);

            return rateAppImage;
        }

        /// <summary>
        /// The outer colour comes first and the share colour second, the order DrawFacebookShare
        /// takes them.
        /// </summary>
        public static Bitmap ImageOfFacebookShare(int facebookOuterFillColor, int shareInnerFillColor)
        {


            Bitmap facebookImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas facebookCanvas = new Canvas(facebookImage);
            // The three-argument DrawFacebookShare overload is used, so the icon is drawn at its
            // design-frame placement with no caller frame.
            DrawFacebookShare(facebookCanvas, facebookOuterFillColor, shareInnerFillColor);

            return facebookImage;
        }

        /// <summary>
        /// Renders the friends icon frameless into a 300 by 300 bitmap in a single colour.
        /// </summary>
        public static Bitmap ImageOfFriends(int fillColor)
        {


            Bitmap friendsImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas friendsCanvas = new Canvas(friendsImage);
            // DrawFriends also has a framed overload taking a ResizingBehavior. Passing only the
            // colour picks the frameless one.
            DrawFriends(friendsCanvas,  fillColor);

            return friendsImage;
        }

        /// <summary>
        /// Unlike ImageOfFacebookShare, the share colour comes first and the outer colour second,
        /// matching DrawTwitterShare. Swapping them swaps the two colours in the icon.
        /// </summary>
        public static Bitmap ImageOfTwitterShare(int shareInnerFillColor,int twitterOuterFillColor)
        {


            Bitmap twitterImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas twitterCanvas = new Canvas(twitterImage);
            // The arguments go through in declared order, and DrawTwitterShare strokes with its
            // first colour, the share colour.
            DrawTwitterShare(twitterCanvas, shareInnerFillColor, twitterOuterFillColor);

            return twitterImage;
        }

        /// <summary>
        /// Both arguments are inner colours: the share colour first, then the message colour.
        /// </summary>
        public static Bitmap ImageOfMessageShare(int shareInnerFillColor, int messageInnerFillColor)
        {


            Bitmap messageImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas messageCanvas = new Canvas(messageImage);
            // DrawMessageShare strokes with its first argument, so shareInnerFillColor sets the
            // visible line colour.
            DrawMessageShare(messageCanvas, shareInnerFillColor,  messageInnerFillColor);

            return messageImage;
        }

        /// <summary>
        /// As with Twitter, the share colour comes first and the outer email colour second.
        /// </summary>
        public static Bitmap ImageOfEmailShare(int shareInnerFillColor, int emailOuterFillColor)
        {


            Bitmap emailImage = Bitmap.CreateBitmap(300, 300, Bitmap.Config.Argb8888);
            Canvas emailCanvas = new Canvas(emailImage);
            // As with Twitter, the first argument, the share colour, becomes the stroke colour.
            DrawEmailShare(emailCanvas, shareInnerFillColor, emailOuterFillColor);

            return emailImage;
        }

        /// <summary>
        /// Framed two-colour wrappers from here on share one shape: the bitmap is sized to the
        /// frame's right and bottom, the behaviour is AspectFit, and fill then inner colour are
        /// passed on in that order.
        /// </summary>
        public static Bitmap ImageOfCreditStatusIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap statusIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas statusIconCanvas = new Canvas(statusIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            // The credit-status icon is fitted into targetFrame with AspectFit through its own
            // cache.
            DrawCreditStatusIcon(statusIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return statusIconImage;
        }

        /// <summary>
        /// Renders the notification-settings icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfNotificationsSettingsIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap notificationSettingsIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas notificationSettingsIconCanvas = new Canvas(notificationSettingsIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawNotificationsSettingsIcon(notificationSettingsIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return notificationSettingsIconImage;
        }

        /// <summary>
        /// Renders the bookings-settings icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfBookingsSettingsIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap bookingsSettingsIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas bookingsSettingsIconCanvas = new Canvas(bookingsSettingsIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawBookingsSettingsIcon(bookingsSettingsIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return bookingsSettingsIconImage;
        }

        /// <summary>
        /// Renders the cash payment-settings icon fitted into targetFrame. The card and account
        /// variants below differ only in the Draw method and its cache.
        /// </summary>
        public static Bitmap ImageOfPaymentSettingsCashIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap paymentSettingsCashIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paymentSettingsCashIconCanvas = new Canvas(paymentSettingsCashIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawPaymentSettingsCashIcon(paymentSettingsCashIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return paymentSettingsCashIconImage;
        }
        /// <summary>
        /// Renders the card payment-settings icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfPaymentSettingsCardIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap paymentSettingsCardIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paymentSettingsCardIconCanvas = new Canvas(paymentSettingsCardIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawPaymentSettingsCardIcon(paymentSettingsCardIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return paymentSettingsCardIconImage;
        }

        /// <summary>
        /// Renders the account payment-settings icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfPaymentSettingsAccountIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap paymentSettingsAccountIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paymentSettingsAccountIconCanvas = new Canvas(paymentSettingsAccountIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawPaymentSettingsAccountIcon(paymentSettingsAccountIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return paymentSettingsAccountIconImage;
        }



        /// <summary>
        /// Renders the car-type settings icon fitted into targetFrame. This is separate from
        /// ImageOfCarTypeCarouselCanvas, which takes one colour.
        /// </summary>
        public static Bitmap ImageOfCartypeSettingsIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap cartypeSettingsIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas cartypeSettingsIconCanvas = new Canvas(cartypeSettingsIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawCartypeSettingsIcon(cartypeSettingsIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return cartypeSettingsIconImage;
        }



        /// <summary>
        /// Renders the tip-settings icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfTipSettingsIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap tipSettingsImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas tipSettingsImageCanvas = new Canvas(tipSettingsImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawTipSettingsIcon(tipSettingsImageCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return tipSettingsImage;
        }

        /// <summary>
        /// Renders the driver-settings icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfDriverSettingIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap driverSettingsImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas driverSettingsImageCanvas = new Canvas(driverSettingsImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawDriverSettingIcon(driverSettingsImageCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return driverSettingsImage;
        }

        /// <summary>
        /// Renders the search icon fitted into targetFrame.
        /// </summary>
        public static Bitmap ImageOfSearchIcon(RectF targetFrame, int fillColor, int innerFillColor)
        {
            Bitmap searchIconImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas searchIconCanvas = new Canvas(searchIconImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawSearchIcon(searchIconCanvas, targetFrame, resizedBehavior, fillColor, innerFillColor);

            return searchIconImage;
        }

        /// <summary>
        /// Carousel and payment-type wrappers from here on take one colour and use the same framed
        /// AspectFit path as the menu icons.
        /// </summary>
        public static Bitmap ImageOfRidePayCarousel(RectF targetFrame,int fillColor)
        {
            Bitmap ridePayCarouselImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas ridePayCarouselCanvas = new Canvas(ridePayCarouselImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawRidePayCarousel(ridePayCarouselCanvas, targetFrame, resizedBehavior, fillColor);

            return ridePayCarouselImage;
        }

        /// <summary>
        /// Renders the credit payment-type icon fitted into targetFrame, in fillColor.
        /// </summary>
        public static Bitmap ImageOfPaymentTypeCredit(RectF targetFrame, int fillColor)
        {
            Bitmap paymentTypeCreditImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas paymentTypeCreditCanvas = new Canvas(paymentTypeCreditImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawPaymentTypeCredit(paymentTypeCreditCanvas, targetFrame, resizedBehavior, fillColor);

            return paymentTypeCreditImage;
        }

        /// <summary>
        /// Renders the car-type carousel icon fitted into targetFrame, in fillColor. Despite the
        /// name, it returns a bitmap.
        /// </summary>
        public static Bitmap ImageOfCarTypeCarouselCanvas(RectF targetFrame, int fillColor)
        {

            Bitmap carTypeCarouselImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas carTypeCarouselCanvas = new Canvas(carTypeCarouselImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawCarTypeCarouselCanvas(carTypeCarouselCanvas, targetFrame, resizedBehavior, fillColor);

            return carTypeCarouselImage;
        }

        /// <summary>
        /// Renders the fare-estimate carousel icon fitted into targetFrame, in fillColor.
        /// </summary>
        public static Bitmap ImageOfEstimateFareCarouselCanvas(RectF targetFrame,int fillColor)
        {
       
            Bitmap estimateFareCarouselImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            Canvas estimateFareCarouselCanvas = new Canvas(estimateFareCarouselImage);

            ResizingBehavior resizedBehavior = ResizingBehavior.AspectFit;
            DrawEstimateFareCarouselCanvas(estimateFareCarouselCanvas, targetFrame, resizedBehavior, fillColor);

            return estimateFareCarouselImage;
        }

        /// <summary>
        /// The artwork of the icons below is missing, so each one is a placeholder: its design frame,
        /// fitted into the target as DrawDeleteIcon does, is outlined in the first colour given.
        /// </summary>
        static void DrawPlaceholder(Canvas canvas, Paint paint, RectF originalFrame, RectF resizedFrame, RectF targetFrame, ResizingBehavior resizing, int fillColor, Shader shader = null)
        {
            // Save comes before any matrix change, so the Restore at the end returns the caller's
            // canvas as it was. An exception between the two would leave the save unmatched.
            canvas.Save();
            // resizedFrame is the icon's cached rect and is filled in here. The translate and
            // scale on the next two lines read it.
            ResizingBehaviorApply(resizing, originalFrame, targetFrame, resizedFrame);
            canvas.Translate(resizedFrame.Left, resizedFrame.Top);
            // Each axis scales by resized size over design size. A 30 by 30 design frame resolved
            // to a 45 by 45 resized frame gives 1.5 on both axes. A design frame of zero width or
            // height gives an infinite factor in float arithmetic, not an exception.
            canvas.Scale(resizedFrame.Width() / originalFrame.Width(), resizedFrame.Height() / originalFrame.Height());
            // A new Path is built on every call rather than taken from the cache, so each draw
            // allocates one.
            Path framePath = new Path();
            // The outline uses the design frame's own coordinates. For a design frame at the
            // origin, (0, 0) lands on the resized frame's top left and (width, height) on its
            // bottom right.
            framePath.MoveTo(originalFrame.Left, originalFrame.Top);
            framePath.LineTo(originalFrame.Right, originalFrame.Top);
            framePath.LineTo(originalFrame.Right, originalFrame.Bottom);
            framePath.LineTo(originalFrame.Left, originalFrame.Bottom);
            framePath.Close();
            // Reset clears anything an earlier user of this cached paint set, including a shader,
            // before the settings below are applied.
            paint.Reset();
            paint.Flags = PaintFlags.AntiAlias;
            // Stroke draws only the outline. After Reset the stroke width is 0, which Android
            // draws as a one-pixel hairline at any canvas scale, so the line does not thicken with
            // larger frames.
            paint.SetStyle(Paint.Style.Stroke);
            paint.Color = new Color(fillColor);
            // A null shader leaves the colour above in effect. When a shader is given it supplies
            // the colour, and only the paint colour's alpha still applies, which is why
            // DrawUserLocation passes opaque black.
            paint.SetShader(shader);
            canvas.DrawPath(framePath, paint);
            // This undoes the translate and scale, so the caller's matrix is unchanged for
            // whatever it draws next.
            canvas.Restore();
        }

        /// <summary>
        /// This takes no colour, so the outline is always black.
        /// </summary>
        public static void DrawMapAccessory(Canvas canvas, RectF targetFrame, ResizingBehavior resizing) =>
            DrawPlaceholder(canvas, CacheForMapAccessory.Paint, CacheForMapAccessory.OriginalFrame, CacheForMapAccessory.ResizedFrame, targetFrame, resizing, Color.Black);

        /// <summary>
        /// Each framed one-colour method in this run differs only in the cache it hands over: its
        /// own paint, design frame and resized frame. The caller's target, behaviour and colour
        /// pass straight through.
        /// </summary>
        public static void DrawAboutMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForAboutMenuIcon.Paint, CacheForAboutMenuIcon.OriginalFrame, CacheForAboutMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawBidCarouselCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForBidCarouselCanvas.Paint, CacheForBidCarouselCanvas.OriginalFrame, CacheForBidCarouselCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawBookATaxiMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForBookATaxiMenuIcon.Paint, CacheForBookATaxiMenuIcon.OriginalFrame, CacheForBookATaxiMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawBookingMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForBookingMenuIcon.Paint, CacheForBookingMenuIcon.OriginalFrame, CacheForBookingMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCallOperatorMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForCallOperatorMenuIcon.Paint, CacheForCallOperatorMenuIcon.OriginalFrame, CacheForCallOperatorMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCameraIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForCameraIcon.Paint, CacheForCameraIcon.OriginalFrame, CacheForCameraIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCarTypeCarouselCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForCarTypeCarouselCanvas.Paint, CacheForCarTypeCarouselCanvas.OriginalFrame, CacheForCarTypeCarouselCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCardIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForCardIcon.Paint, CacheForCardIcon.OriginalFrame, CacheForCardIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCircleView(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForCircleView.Paint, CacheForCircleView.OriginalFrame, CacheForCircleView.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawDismissIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForDismissIcon.Paint, CacheForDismissIcon.OriginalFrame, CacheForDismissIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawDownArrowCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForDownArrowCanvas.Paint, CacheForDownArrowCanvas.OriginalFrame, CacheForDownArrowCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawEstimateFareCarouselCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForEstimateFareCarouselCanvas.Paint, CacheForEstimateFareCarouselCanvas.OriginalFrame, CacheForEstimateFareCarouselCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawFastTrackFeeCarouselCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForFastTrackFeeCarouselCanvas.Paint, CacheForFastTrackFeeCarouselCanvas.OriginalFrame, CacheForFastTrackFeeCarouselCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawFavouritesMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForFavouritesMenuIcon.Paint, CacheForFavouritesMenuIcon.OriginalFrame, CacheForFavouritesMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        /// <summary>
        /// This is the framed DrawFriends overload. The two-argument one further down draws the
        /// same cache without a caller frame.
        /// </summary>
        public static void DrawFriends(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForFriends.Paint, CacheForFriends.OriginalFrame, CacheForFriends.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawHomeMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForHomeMenuIcon.Paint, CacheForHomeMenuIcon.OriginalFrame, CacheForHomeMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawInfoIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForInfoIcon.Paint, CacheForInfoIcon.OriginalFrame, CacheForInfoIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawLeftArrow(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForLeftArrow.Paint, CacheForLeftArrow.OriginalFrame, CacheForLeftArrow.ResizedFrame, targetFrame, resizing, fillColor);

        /// <summary>
        /// This is the framed DrawLogIn overload. ImageOfLogIn calls the two-argument one instead.
        /// </summary>
        public static void DrawLogIn(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForLogIn.Paint, CacheForLogIn.OriginalFrame, CacheForLogIn.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawLogoutMenuCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForLogoutMenuCanvas.Paint, CacheForLogoutMenuCanvas.OriginalFrame, CacheForLogoutMenuCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForMenuIcon.Paint, CacheForMenuIcon.OriginalFrame, CacheForMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawParentTrackerMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForParentTrackerMenuIcon.Paint, CacheForParentTrackerMenuIcon.OriginalFrame, CacheForParentTrackerMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPaymentTypeAccount(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForPaymentTypeAccount.Paint, CacheForPaymentTypeAccount.OriginalFrame, CacheForPaymentTypeAccount.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPaymentTypeCash(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForPaymentTypeCash.Paint, CacheForPaymentTypeCash.OriginalFrame, CacheForPaymentTypeCash.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPaymentTypeCredit(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForPaymentTypeCredit.Paint, CacheForPaymentTypeCredit.OriginalFrame, CacheForPaymentTypeCredit.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPreferredService(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForPreferredService.Paint, CacheForPreferredService.OriginalFrame, CacheForPreferredService.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawProfileMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForProfileMenuIcon.Paint, CacheForProfileMenuIcon.OriginalFrame, CacheForProfileMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPromocodeCarousel(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForPromocodeCarousel.Paint, CacheForPromocodeCarousel.OriginalFrame, CacheForPromocodeCarousel.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPromocodeMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForPromocodeMenuIcon.Paint, CacheForPromocodeMenuIcon.OriginalFrame, CacheForPromocodeMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawRemarksCarouselCanvas(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForRemarksCarouselCanvas.Paint, CacheForRemarksCarouselCanvas.OriginalFrame, CacheForRemarksCarouselCanvas.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawRidePayCarousel(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForRidePayCarousel.Paint, CacheForRidePayCarousel.OriginalFrame, CacheForRidePayCarousel.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawRidePayMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForRidePayMenuIcon.Paint, CacheForRidePayMenuIcon.OriginalFrame, CacheForRidePayMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawRightArrow(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForRightArrow.Paint, CacheForRightArrow.OriginalFrame, CacheForRightArrow.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawSettingsMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForSettingsMenuIcon.Paint, CacheForSettingsMenuIcon.OriginalFrame, CacheForSettingsMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawShareMenuIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForShareMenuIcon.Paint, CacheForShareMenuIcon.OriginalFrame, CacheForShareMenuIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawSignUp(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor) =>
            DrawPlaceholder(canvas, CacheForSignUp.Paint, CacheForSignUp.OriginalFrame, CacheForSignUp.ResizedFrame, targetFrame, resizing, fillColor);

        /// <summary>
        /// The two-colour framed methods from here on forward their first colour parameter as the
        /// stroke colour.
        /// </summary>
        public static void DrawBookingsSettingsIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForBookingsSettingsIcon.Paint, CacheForBookingsSettingsIcon.OriginalFrame, CacheForBookingsSettingsIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCartypeSettingsIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForCartypeSettingsIcon.Paint, CacheForCartypeSettingsIcon.OriginalFrame, CacheForCartypeSettingsIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawContactNumber(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForContactNumber.Paint, CacheForContactNumber.OriginalFrame, CacheForContactNumber.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawCreditStatusIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForCreditStatusIcon.Paint, CacheForCreditStatusIcon.OriginalFrame, CacheForCreditStatusIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawDisclaimerIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForDisclaimerIcon.Paint, CacheForDisclaimerIcon.OriginalFrame, CacheForDisclaimerIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawDriverSettingIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForDriverSettingIcon.Paint, CacheForDriverSettingIcon.OriginalFrame, CacheForDriverSettingIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawEmailIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForEmailIcon.Paint, CacheForEmailIcon.OriginalFrame, CacheForEmailIcon.ResizedFrame, targetFrame, resizing, fillColor);

        /// <summary>
        /// The stroke takes shareInnerFillColor, the first colour. DrawMessageShare and
        /// DrawTwitterShare use the same order.
        /// </summary>
        public static void DrawEmailShare(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int shareInnerFillColor, int emailOuterFillColor) =>
            DrawPlaceholder(canvas, CacheForEmailShare.Paint, CacheForEmailShare.OriginalFrame, CacheForEmailShare.ResizedFrame, targetFrame, resizing, shareInnerFillColor);

        public static void DrawFacebook(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int facebookIconTextColor, int facebookButtonColor) =>
            DrawPlaceholder(canvas, CacheForFacebook.Paint, CacheForFacebook.OriginalFrame, CacheForFacebook.ResizedFrame, targetFrame, resizing, facebookIconTextColor);

        /// <summary>
        /// Here the first colour, and so the stroke colour, is the outer Facebook colour, unlike
        /// the email, message and Twitter share methods.
        /// </summary>
        public static void DrawFacebookShare(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int facebookOuterFillColor, int shareInnerFillColor) =>
            DrawPlaceholder(canvas, CacheForFacebookShare.Paint, CacheForFacebookShare.OriginalFrame, CacheForFacebookShare.ResizedFrame, targetFrame, resizing, facebookOuterFillColor);

        public static void DrawFavouriteLocation(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForFavouriteLocation.Paint, CacheForFavouriteLocation.OriginalFrame, CacheForFavouriteLocation.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawHomeLocation(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForHomeLocation.Paint, CacheForHomeLocation.OriginalFrame, CacheForHomeLocation.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawMessageShare(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int shareInnerFillColor, int messageInnerFillColor) =>
            DrawPlaceholder(canvas, CacheForMessageShare.Paint, CacheForMessageShare.OriginalFrame, CacheForMessageShare.ResizedFrame, targetFrame, resizing, shareInnerFillColor);

        public static void DrawNotificationsSettingsIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForNotificationsSettingsIcon.Paint, CacheForNotificationsSettingsIcon.OriginalFrame, CacheForNotificationsSettingsIcon.ResizedFrame, targetFrame, resizing, fillColor);

        /// <summary>
        /// fillColor, the first colour, is the stroke colour, so the text colour argument does not
        /// set the line.
        /// </summary>
        public static void DrawOrView(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int textColor) =>
            DrawPlaceholder(canvas, CacheForOrView.Paint, CacheForOrView.OriginalFrame, CacheForOrView.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPassword(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPassword.Paint, CacheForPassword.OriginalFrame, CacheForPassword.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPaymentSettingsAccountIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPaymentSettingsAccountIcon.Paint, CacheForPaymentSettingsAccountIcon.OriginalFrame, CacheForPaymentSettingsAccountIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPaymentSettingsCardIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPaymentSettingsCardIcon.Paint, CacheForPaymentSettingsCardIcon.OriginalFrame, CacheForPaymentSettingsCardIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPaymentSettingsCashIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPaymentSettingsCashIcon.Paint, CacheForPaymentSettingsCashIcon.OriginalFrame, CacheForPaymentSettingsCashIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPrivacyPolicyIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPrivacyPolicyIcon.Paint, CacheForPrivacyPolicyIcon.OriginalFrame, CacheForPrivacyPolicyIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawPromocode(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPromocode.Paint, CacheForPromocode.OriginalFrame, CacheForPromocode.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawRateAppIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForRateAppIcon.Paint, CacheForRateAppIcon.OriginalFrame, CacheForRateAppIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawSearchIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForSearchIcon.Paint, CacheForSearchIcon.OriginalFrame, CacheForSearchIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawTermsNConditionIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForTermsNConditionIcon.Paint, CacheForTermsNConditionIcon.OriginalFrame, CacheForTermsNConditionIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawTipSettingsIcon(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForTipSettingsIcon.Paint, CacheForTipSettingsIcon.OriginalFrame, CacheForTipSettingsIcon.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawTwitterShare(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int shareInnerFillColor, int twitterOuterFillColor) =>
            DrawPlaceholder(canvas, CacheForTwitterShare.Paint, CacheForTwitterShare.OriginalFrame, CacheForTwitterShare.ResizedFrame, targetFrame, resizing, shareInnerFillColor);

        public static void DrawUser(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForUser.Paint, CacheForUser.OriginalFrame, CacheForUser.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawVehicleMarker(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForVehicleMarker.Paint, CacheForVehicleMarker.OriginalFrame, CacheForVehicleMarker.ResizedFrame, targetFrame, resizing, fillColor);

        public static void DrawWorkLocation(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForWorkLocation.Paint, CacheForWorkLocation.OriginalFrame, CacheForWorkLocation.ResizedFrame, targetFrame, resizing, fillColor);

        /// <summary>
        /// Frameless overloads from here on pass the icon's design frame as the target and fix
        /// Stretch. With no target from the caller, where the icon lands depends only on the
        /// canvas's current matrix. This one takes only the inner colour and uses
        /// CacheForDriverPhotoPlaceHolder.
        /// </summary>
        public static void DrawDriverPlaceHolder(Canvas canvas, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForDriverPhotoPlaceHolder.Paint, CacheForDriverPhotoPlaceHolder.OriginalFrame, CacheForDriverPhotoPlaceHolder.ResizedFrame, CacheForDriverPhotoPlaceHolder.OriginalFrame, ResizingBehavior.Stretch, innerFillColor);

        /// <summary>
        /// This has the same name as the framed overload above; the argument list alone decides
        /// which one a call reaches.
        /// </summary>
        public static void DrawFriends(Canvas canvas, int fillColor) =>
            DrawPlaceholder(canvas, CacheForFriends.Paint, CacheForFriends.OriginalFrame, CacheForFriends.ResizedFrame, CacheForFriends.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        /// <summary>
        /// This is the frameless DrawLogIn that ImageOfLogIn uses; it shares CacheForLogIn's paint
        /// and frames with the framed overload.
        /// </summary>
        public static void DrawLogIn(Canvas canvas, int fillColor) =>
            DrawPlaceholder(canvas, CacheForLogIn.Paint, CacheForLogIn.OriginalFrame, CacheForLogIn.ResizedFrame, CacheForLogIn.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawContactNumber(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForContactNumber.Paint, CacheForContactNumber.OriginalFrame, CacheForContactNumber.ResizedFrame, CacheForContactNumber.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawDisclaimerIcon(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForDisclaimerIcon.Paint, CacheForDisclaimerIcon.OriginalFrame, CacheForDisclaimerIcon.ResizedFrame, CacheForDisclaimerIcon.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawEmailIcon(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForEmailIcon.Paint, CacheForEmailIcon.OriginalFrame, CacheForEmailIcon.ResizedFrame, CacheForEmailIcon.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        /// <summary>
        /// Like its framed overload, this strokes in shareInnerFillColor, the first colour.
        /// </summary>
        public static void DrawEmailShare(Canvas canvas, int shareInnerFillColor, int emailOuterFillColor) =>
            DrawPlaceholder(canvas, CacheForEmailShare.Paint, CacheForEmailShare.OriginalFrame, CacheForEmailShare.ResizedFrame, CacheForEmailShare.OriginalFrame, ResizingBehavior.Stretch, shareInnerFillColor);

        /// <summary>
        /// The icon text colour, the first colour, is the stroke colour. ImageOfFacebook passes its
        /// own arguments in the same order.
        /// </summary>
        public static void DrawFacebook(Canvas canvas, int facebookIconTextColor, int facebookButtonColor) =>
            DrawPlaceholder(canvas, CacheForFacebook.Paint, CacheForFacebook.OriginalFrame, CacheForFacebook.ResizedFrame, CacheForFacebook.OriginalFrame, ResizingBehavior.Stretch, facebookIconTextColor);

        /// <summary>
        /// The outer Facebook colour is first and becomes the stroke colour, matching the framed
        /// DrawFacebookShare.
        /// </summary>
        public static void DrawFacebookShare(Canvas canvas, int facebookOuterFillColor, int shareInnerFillColor) =>
            DrawPlaceholder(canvas, CacheForFacebookShare.Paint, CacheForFacebookShare.OriginalFrame, CacheForFacebookShare.ResizedFrame, CacheForFacebookShare.OriginalFrame, ResizingBehavior.Stretch, facebookOuterFillColor);

        public static void DrawMessageShare(Canvas canvas, int shareInnerFillColor, int messageInnerFillColor) =>
            DrawPlaceholder(canvas, CacheForMessageShare.Paint, CacheForMessageShare.OriginalFrame, CacheForMessageShare.ResizedFrame, CacheForMessageShare.OriginalFrame, ResizingBehavior.Stretch, shareInnerFillColor);

        public static void DrawOrView(Canvas canvas, int fillColor, int textColor) =>
            DrawPlaceholder(canvas, CacheForOrView.Paint, CacheForOrView.OriginalFrame, CacheForOrView.ResizedFrame, CacheForOrView.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawPassword(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPassword.Paint, CacheForPassword.OriginalFrame, CacheForPassword.ResizedFrame, CacheForPassword.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawPrivacyPolicyIcon(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPrivacyPolicyIcon.Paint, CacheForPrivacyPolicyIcon.OriginalFrame, CacheForPrivacyPolicyIcon.ResizedFrame, CacheForPrivacyPolicyIcon.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawPromocode(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForPromocode.Paint, CacheForPromocode.OriginalFrame, CacheForPromocode.ResizedFrame, CacheForPromocode.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawRateAppIcon(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForRateAppIcon.Paint, CacheForRateAppIcon.OriginalFrame, CacheForRateAppIcon.ResizedFrame, CacheForRateAppIcon.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        public static void DrawTermsNConditionIcon(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForTermsNConditionIcon.Paint, CacheForTermsNConditionIcon.OriginalFrame, CacheForTermsNConditionIcon.ResizedFrame, CacheForTermsNConditionIcon.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        /// <summary>
        /// The share colour comes first and becomes the stroke colour, matching
        /// ImageOfTwitterShare's argument order.
        /// </summary>
        public static void DrawTwitterShare(Canvas canvas, int shareInnerFillColor, int twitterOuterFillColor) =>
            DrawPlaceholder(canvas, CacheForTwitterShare.Paint, CacheForTwitterShare.OriginalFrame, CacheForTwitterShare.ResizedFrame, CacheForTwitterShare.OriginalFrame, ResizingBehavior.Stretch, shareInnerFillColor);

        public static void DrawUser(Canvas canvas, int fillColor, int innerFillColor) =>
            DrawPlaceholder(canvas, CacheForUser.Paint, CacheForUser.OriginalFrame, CacheForUser.ResizedFrame, CacheForUser.OriginalFrame, ResizingBehavior.Stretch, fillColor);

        /// <summary>
        /// The outline is coloured by a shader that the cache builds from the gradient. Its
        /// coordinates 150, 0, 150, 300 are read in the canvas space DrawPlaceholder has set up,
        /// because a shader is applied through the canvas matrix at draw time. Color.Black
        /// contributes only its full alpha.
        /// </summary>
        public static void DrawUserLocation(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, PaintCodeGradient userLocationOuterFillColor) =>
            DrawPlaceholder(canvas, CacheForUserLocation.Paint, CacheForUserLocation.OriginalFrame, CacheForUserLocation.ResizedFrame, targetFrame, resizing, Color.Black,
                CacheForUserLocation.UserLocationBezierPathGradient.Get(userLocationOuterFillColor, 150, 0, 150, 300));

        /// <summary>
        /// The tracking count is laid out as text over the placeholder frame.
        /// </summary>
        public static void DrawTrackLorlaZa(Canvas canvas, RectF targetFrame, ResizingBehavior resizing, int fillColor, string trackingCount)
        {
            // The frame is outlined first. DrawPlaceholder restores the matrix before it returns,
            // so the text below is drawn in the caller's coordinates, not the scaled design space.
            DrawPlaceholder(canvas, CacheForTrackLorlaZa.Paint, CacheForTrackLorlaZa.OriginalFrame, CacheForTrackLorlaZa.ResizedFrame, targetFrame, resizing, fillColor);
            // The text paint is shared through the cache, and its colour is set again on every
            // call, so it always matches this call's fillColor.
            Android.Text.TextPaint textPaint = CacheForTrackLorlaZa.TextTextPaint;
            textPaint.Color = new Color(fillColor);
            // The layout width is the frame's width truncated to whole pixels, so a 99.6-wide
            // frame gives 99. Centre alignment places each line in the middle of that width.
            CacheForTrackLorlaZa.TextStaticLayout.Get((int)targetFrame.Width(), Android.Text.Layout.Alignment.AlignCenter, trackingCount, textPaint).Draw(canvas);
        }

        /// <summary>
        /// Renders the circle view into a bitmap sized to the frame's right and bottom, with
        /// AspectFit and one colour.
        /// </summary>
        public static Bitmap ImageOfCircleView(RectF targetFrame, int fillColor)
        {
            Bitmap circleViewImage = Bitmap.CreateBitmap((int)targetFrame.Right, (int)targetFrame.Bottom, Bitmap.Config.Argb8888);
            // The canvas is created inline rather than held in a variable, since it is needed only
            // for this one draw into the bitmap.
            DrawCircleView(new Canvas(circleViewImage), targetFrame, ResizingBehavior.AspectFit, fillColor);
            return circleViewImage;
        }

    }
}
