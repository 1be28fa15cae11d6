// Stand-in for the namespace Java.Util.Concurrent (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Java.Util.Concurrent
{
    internal static class NamespaceMarker
    {
    }
}
