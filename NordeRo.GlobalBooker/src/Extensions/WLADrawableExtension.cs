/*
 * Tints a drawable with a solid color in SrcIn mode, using BlendModeColorFilter on Android Q and
 * later and the PorterDuff overload on older versions.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace NordeRo.GlobalBooker.Extensions
{
    public static class WLADrawableExtension
    {
        public static void SetColorFilter(this Drawable drawable, Color color)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                drawable.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcIn));
            else
                drawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
        }

    }
}
