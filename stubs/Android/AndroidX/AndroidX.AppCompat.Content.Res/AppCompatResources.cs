// Stand-in for AndroidX.AppCompat.Content.Res (AndroidX): the app imports the namespace and calls
// nothing in it.
namespace AndroidX.AppCompat.Content.Res
{
    public static partial class AppCompatResources
    {
    }
}
