// Stand-in for Android.Graphics.Path (Mono.Android): keeps its contours as a list of commands
// ("M x y", "L x y", "C ...", "Z"); nothing is rasterised.
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public partial class Path : Java.Lang.Object
    {
        public Path()
        {
        }

        public List<string> Commands { get; } = new List<string>();

        public void Reset() => Commands.Clear();

        public void MoveTo(float x, float y) => Add("M", x, y);

        public void LineTo(float x, float y) => Add("L", x, y);

        public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => Add("C", x1, y1, x2, y2, x3, y3);

        public void Close() => Commands.Add("Z");

        private void Add(string command, params float[] values)
        {
            var parts = new List<string> { command };
            foreach (float value in values)
                parts.Add(value.ToString(CultureInfo.InvariantCulture));
            Commands.Add(string.Join(" ", parts));
        }
    }
}
