// Stand-in for Android.Graphics.Drawables.Shapes (Mono.Android): the namespace is imported by the
// project; only the base Shape is here.
namespace Android.Graphics.Drawables.Shapes
{
    public abstract partial class Shape : Java.Lang.Object
    {
    }
}
