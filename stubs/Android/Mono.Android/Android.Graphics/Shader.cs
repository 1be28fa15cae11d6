// Stand-in for Android.Graphics.Shader, LinearGradient and RadialGradient (Mono.Android): each
// keeps the geometry, colours and stops it is made with.
namespace Android.Graphics
{
    public partial class Shader : Java.Lang.Object
    {
        // Java enum Shader.TileMode.
        public sealed partial class TileMode : Java.Lang.Object
        {
            private TileMode()
            {
            }

            public static TileMode Clamp { get; } = new TileMode();
            public static TileMode Repeat { get; } = new TileMode();
            public static TileMode Mirror { get; } = new TileMode();
        }

        /// <summary>
        /// Neither gradient checks its arguments here; Android throws IllegalArgumentException for
        /// fewer than two colours, positions unequal in length to colours, or a radius not above
        /// zero.
        /// </summary>
        protected Shader(int[] colors, float[] positions, TileMode tile)
        {
            Colors = colors;
            Positions = positions;
            Tile = tile;
        }

        public int[] Colors { get; }
        public float[] Positions { get; }
        public TileMode Tile { get; }
    }

    public partial class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
            : base(colors, positions, tile)
        {
            Start = (x0, y0);
            End = (x1, y1);
        }

        public (float X, float Y) Start { get; }
        public (float X, float Y) End { get; }
    }

    public partial class RadialGradient : Shader
    {
        public RadialGradient(float centerX, float centerY, float radius, int[] colors, float[] stops, TileMode tileMode)
            : base(colors, stops, tileMode)
        {
            Center = (centerX, centerY);
            Radius = radius;
        }

        public (float X, float Y) Center { get; }
        public float Radius { get; }
    }
}
