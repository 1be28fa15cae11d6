// Stand-in for Android.Graphics.Color (Mono.Android): a packed ARGB value with the named colours
// the project uses, ParseColor for "#RRGGBB", "#AARRGGBB" and colour names, and the int conversion.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => _argb;

        public static implicit operator int(Color color) => color._argb;

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF008000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Orange => new Color(unchecked((int)0xFFFFA500));
        public static Color Purple => new Color(unchecked((int)0xFF800080));

        // Like android.graphics.Color.parseColor: "#RRGGBB", "#AARRGGBB" or a colour name, else
        // an ArgumentException (Android throws IllegalArgumentException).
        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString))
                throw new ArgumentException("Unknown color");
            if (colorString[0] == '#')
            {
                string hex = colorString.Substring(1);
                if ((hex.Length == 6 || hex.Length == 8)
                    && uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint value))
                    return new Color(unchecked((int)(hex.Length == 6 ? value | 0xFF000000 : value)));
                throw new ArgumentException("Unknown color");
            }
            // Only these names (with grey) are known here; Android also accepts names such as
            // cyan, magenta, lightgray, darkgray, navy and teal, which throw in this stub.
            switch (colorString.ToLowerInvariant())
            {
                case "black": return Black;
                case "white": return White;
                case "red": return new Color(unchecked((int)0xFFFF0000));
                case "green": return new Color(unchecked((int)0xFF00FF00));
                case "blue": return Blue;
                case "transparent": return Transparent;
                case "gray": case "grey": return new Color(unchecked((int)0xFF888888));
                case "yellow": return new Color(unchecked((int)0xFFFFFF00));
                default: throw new ArgumentException("Unknown color");
            }
        }

        public override string ToString() => "#" + _argb.ToString("X8", CultureInfo.InvariantCulture);
    }
}
