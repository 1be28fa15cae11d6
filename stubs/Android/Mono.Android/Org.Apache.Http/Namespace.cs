// Stand-in for the namespace Org.Apache.Http (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Org.Apache.Http
{
    internal static class NamespaceMarker
    {
    }
}
