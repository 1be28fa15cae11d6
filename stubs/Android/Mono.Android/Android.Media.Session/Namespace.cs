// Stand-in for the namespaces Android.Media and Android.Media.Session (Mono.Android): the project
// imports them and calls nothing in them, so only the namespaces are declared here.
namespace Android.Media.Session
{
    internal static class NamespaceMarker
    {
    }
}
