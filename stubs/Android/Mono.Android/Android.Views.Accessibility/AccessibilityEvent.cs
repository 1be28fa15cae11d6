// Stand-in for Android.Views.Accessibility (Mono.Android): the app imports the namespace and calls
// nothing in it; this empty event type is all it holds here.
namespace Android.Views.Accessibility
{
    public partial class AccessibilityEvent : Java.Lang.Object
    {
    }
}
