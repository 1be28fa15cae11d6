// Stand-in for Android.Graphics.Bitmap (Mono.Android): a bitmap keeps its size and config; it holds
// no pixels.
using System;

namespace Android.Graphics
{
    public sealed partial class Bitmap : Java.Lang.Object
    {
        // Java enum Bitmap.Config.
        public sealed partial class Config : Java.Lang.Object
        {
            private readonly string _name;

            private Config(string name)
            {
                _name = name;
            }

            public static Config Argb8888 { get; } = new Config("ARGB_8888");

            public override string ToString() => _name;
        }

        private Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            BitmapConfig = config;
        }

        public int Width { get; }
        public int Height { get; }
        public Config BitmapConfig { get; }

        // Android throws IllegalArgumentException for a width or height of 0 or less.
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(width, height, config);
        }
    }
}
