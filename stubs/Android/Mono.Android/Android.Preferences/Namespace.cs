// Stand-in for the namespace Android.Preferences (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Android.Preferences
{
    internal static class NamespaceMarker
    {
    }
}
