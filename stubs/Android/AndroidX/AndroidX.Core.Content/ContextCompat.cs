// Stand-in for AndroidX.Core.Content.ContextCompat (AndroidX Core): colours from the app's
// resources; a drawable resource gives a drawable that, like every drawable here, draws nothing.
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => ResourceTable.GetColor(id);

        public static ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id);

        public static Drawable GetDrawable(Context context, int id)
        {
            if (ResourceTable.GetName(id)?.Type != "drawable") throw new Resources.NotFoundException(id);
            return new ResourceDrawable();
        }

        private sealed class ResourceDrawable : Drawable
        {
        }
    }
}
