/*
 * Supplies shared drawing helpers for the vector icons. These are per-icon static caches of Paint,
 * Path and RectF objects, a resizing mode enum, and gradient wrappers that build Android shaders
 * from color stops. Small caches rebuild a shader or a StaticLayout only when their inputs change,
 * and a struct converts between packed int colors and Android Color. The Get methods keep their
 * last inputs, so a caller that passes equal inputs gets the same object back instead of a new
 * one. AppStyle is partial, so these nested types sit beside its Draw methods that the views call.
 */
using System;
using Android.Graphics;

namespace NordeRo.GlobalBooker.CustomControl
{
	public partial class AppStyle
	{
		/// <summary>
		/// Preallocated drawing objects, in the pattern every nested cache class here follows: one
		/// Paint, a fixed OriginalFrame, an empty ResizedFrame, and a RectF and Path pair per named
		/// shape. Being static, each object is a single instance shared by every caller in the
		/// process, so values written during one draw remain for the next.
		/// </summary>
		internal static class CacheForWorkLocation
		{
			internal static Paint Paint = new Paint();
			/// <summary>
			/// A 300 by 300 frame at the origin, identical in every cache class.
			/// </summary>
			internal static RectF OriginalFrame = new RectF(0.0f, 0.0f, 300.0f, 300.0f);
			/// <summary>
			/// Created empty, so it has no size until something writes into it.
			/// </summary>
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

        /// <summary>
        /// Same pattern, with shape slots named Bezier, Bezier2, Oval and Bezier3.
        /// </summary>
        internal static class CacheForHomeLocation
        {
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0.0f, 0.0f, 300.0f, 300.0f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
            internal static RectF Bezier2Rect = new RectF();
            internal static Path Bezier2Path = new Path();
            internal static RectF OvalRect = new RectF();
            internal static Path OvalPath = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
        }

        internal static class CacheForFavouriteLocation
        {
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0.0f, 0.0f, 300.0f, 300.0f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF Oval2Rect = new RectF();
            internal static Path Oval2Path = new Path();
            internal static RectF Bezier3Rect = new RectF();
            internal static Path Bezier3Path = new Path();
        }

        internal static class CacheForCameraIcon
        {
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0.0f, 0.0f, 300.0f, 300.0f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        internal static class CacheForCardIcon
        {
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0.0f, 0.0f, 300.0f, 300.0f);
            internal static RectF ResizedFrame = new RectF();
            internal static RectF BezierRect = new RectF();
            internal static Path BezierPath = new Path();
        }

        internal static class CacheForDeleteIcon
        {
            internal static Paint Paint = new Paint();
            internal static RectF OriginalFrame = new RectF(0.0f, 0.0f, 300.0f, 300.0f);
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

		/// <summary>
		/// Resizing mode handed to the AppStyle draw methods; every view here that calls them
		/// passes AspectFill.
		/// </summary>
		public enum ResizingBehavior
		{
			AspectFit,
			AspectFill,
			Stretch,
			Center
		}
	}

    /// <summary>
    /// Holds color stops as two parallel arrays, Colors and Positions, and turns them into Android
    /// LinearGradient or RadialGradient shaders on demand.
    /// </summary>
    public class PaintCodeGradient
	{
        int[] Colors;
        float[] Positions;

        public PaintCodeGradient(int[] colors, float[] positions)
        {
            // A null positions array is replaced by evenly spaced stops from 0 to 1. With 3
            // colors, index/(count-1) gives 0, 0.5 and 1. With a single color it is 0f/0f, which
            // is NaN in float arithmetic.
            if (positions == null)
            {
                int count = colors.Length;
                positions = new float[count];
                for (int index = 0; index < count; ++index)
                    positions[index] = (float)index / (float)(count - 1);
            }
            // The arrays are kept by reference, so later changes the caller makes to them affect
            // every shader built afterwards and every Equals comparison.
            Colors = colors;
            Positions = positions;
        }

        public LinearGradient LinearGradient(float x0, float y0, float x1, float y1)
        {
            // Clamp extends the edge colors beyond the two end points.
            return new LinearGradient(x0, y0, x1, y1, Colors, Positions, Shader.TileMode.Clamp);
        }

        /// <summary>
        /// Android's RadialGradient has only one center and one radius. The second circle is folded
        /// in by pushing the stops outward so they begin at the ratio of the smaller radius to the
        /// larger one.
        /// </summary>
        public RadialGradient RadialGradient(float startX, float startY, float startRadius, float endX, float endY, float endRadius)
        {
            int count = Colors.Length;
            float[] positions = new float[count];
            // When the start circle is larger, the gradient runs inward. Colors are reversed, and
            // each position is mirrored and squeezed into ratio..1 around the end point, with
            // startRadius as the outer radius. Example: radii 100 and 50 give a ratio of 0.5, so
            // stops 0 and 1 become 0.5 and 1 with the colors swapped. startX and startY are not
            // used on this path.
            if (startRadius > endRadius)
            {
                float ratio = endRadius / startRadius;
                int[] colors = new int[count];
                for (int index = 0; index < count; ++index)
                {
                    colors[index] = Colors[count - index - 1];
                    positions[index] = (1f - Positions[count - index - 1]) * (1f - ratio) + ratio;
                }
                return new RadialGradient(endX, endY, startRadius, colors, positions, Shader.TileMode.Clamp);
            }
            // Otherwise the stops are mapped into startRatio..1 around the start point, with
            // endRadius as the outer radius. Example: radii 25 and 100 give 0.25, so stops 0, 0.5
            // and 1 become 0.25, 0.625 and 1. endX and endY are not used on this path.
            float startRatio = startRadius / endRadius;
            for (int index = 0; index < count; ++index)
                positions[index] = Positions[index] * (1f - startRatio) + startRatio;
            return new RadialGradient(startX, startY, endRadius, Colors, positions, Shader.TileMode.Clamp);
        }

        /// <summary>
        /// Value equality: two gradients match when both arrays hold the same elements in the same
        /// order, and any other type, or null, compares false.
        /// </summary>
        public override bool Equals(object obj)
		{
			if (!(obj is PaintCodeGradient))
				return false;
            PaintCodeGradient paintCodeGradient = (PaintCodeGradient)obj;
            return System.Linq.Enumerable.SequenceEqual(Colors, paintCodeGradient.Colors) && System.Linq.Enumerable.SequenceEqual(Positions, paintCodeGradient.Positions);
        }
	}

    /// <summary>
    /// Remembers the last LinearGradient it built, together with the gradient and end points that
    /// produced it.
    /// </summary>
    public class PaintCodeLinearGradient
	{
        LinearGradient Shader;
        PaintCodeGradient PaintCodeGradient;
        float X0;
        float Y0;
        float X1;
        float Y1;

        internal LinearGradient Get(PaintCodeGradient paintCodeGradient, float x0, float y0, float x1, float y1)
        {
            // Rebuilds only when there is no shader yet or when an input differs. The Shader null
            // check short-circuits first, so the still-null PaintCodeGradient field is not
            // dereferenced on the first call. Coordinates use exact float equality and the
            // gradient uses its value Equals, so a new gradient object with identical stops still
            // reuses the cached shader.
            if (Shader == null || X0 != x0 || (Y0 != y0 || X1 != x1) || (Y1 != y1 || !PaintCodeGradient.Equals(paintCodeGradient)))
            {
                X0 = x0;
                Y0 = y0;
                X1 = x1;
                Y1 = y1;
                PaintCodeGradient = paintCodeGradient;
                Shader = paintCodeGradient.LinearGradient(x0, y0, x1, y1);
            }
            return Shader;
        }
    }

    /// <summary>
    /// Applies the same caching to text: it keeps the last StaticLayout and rebuilds it only when
    /// width, alignment, text or paint changes.
    /// </summary>
    internal class PaintCodeStaticLayout
	{
        Android.Text.StaticLayout Layout;
        int Width;
        Android.Text.Layout.Alignment Alignment;
        string Source;
        Android.Text.TextPaint Paint;

        internal Android.Text.StaticLayout Get(
          int width,
          Android.Text.Layout.Alignment alignment,
          string source,
          Android.Text.TextPaint paint)
        {
            // The Layout null test must stay first, because until the first build Source and Paint
            // are null and calling Equals on them would throw.
            if (Layout == null
                || Width != width || Alignment != alignment || !Source.Equals(source) || !Paint.Equals(paint))
            {
                Width = width;
                Alignment = alignment;
                Source = source;
                Paint = paint;
                // Line spacing multiplier 1, no extra spacing and no font padding.
                Layout = new Android.Text.StaticLayout(source, paint, width, alignment, 1f, 0.0f, false);
            }
            return Layout;
        }
    }

    /// <summary>
    /// Moves colors between packed ARGB ints and Android Color through implicit conversions, so a
    /// cast such as (ColorWrapper)someInt can be assigned straight to a Color property.
    /// </summary>
    internal struct ColorWrapper
	{
        private Android.Graphics.Color _color;

        public ColorWrapper(Android.Graphics.Color color)
		{
            _color = color;
        }

        public static implicit operator ColorWrapper(Android.Graphics.Color color)
		{
            return new ColorWrapper(color);
        }
        public static implicit operator ColorWrapper(int color)
		{
			// The int is read as a packed ARGB value.
			return new ColorWrapper(new Android.Graphics.Color(color));
		}
		public static implicit operator Android.Graphics.Color(ColorWrapper wrapper)
		{
			return wrapper._color;
		}
        public static implicit operator int(ColorWrapper wrapper)
        {
            return (int)wrapper._color;
        }
    }
}
