// Stand-in for the namespace Java.Interop (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Java.Interop
{
    internal static class NamespaceMarker
    {
    }
}
