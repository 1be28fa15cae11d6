// Stand-in for Android.Graphics.Canvas (Mono.Android): keeps its bitmap, the save depth and the
// paths it is asked to draw (with the paint colour at the time); it renders nothing.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public partial class Canvas : Java.Lang.Object
    {
        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public int SaveCount { get; private set; } = 1;

        public List<(Path Path, Color Color)> DrawnPaths { get; } = new List<(Path, Color)>();

        public int Save() => SaveCount++;

        public void Restore()
        {
            if (SaveCount <= 1)
                throw new InvalidOperationException("Underflow in restore");
            SaveCount--;
        }

        public void Translate(float dx, float dy)
        {
        }

        public void Scale(float sx, float sy)
        {
        }

        public void DrawPath(Path path, Paint paint) => DrawnPaths.Add((path, paint.Color));
    }
}
