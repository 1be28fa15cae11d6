// Stand-in for Android.Views.Animations.Animation (Mono.Android): nothing animates here.
namespace Android.Views.Animations
{
    public abstract partial class Animation : Java.Lang.Object
    {
    }
}
