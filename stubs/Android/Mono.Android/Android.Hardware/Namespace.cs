// Stand-in for the namespace Android.Hardware (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Android.Hardware
{
    internal static class NamespaceMarker
    {
    }
}
