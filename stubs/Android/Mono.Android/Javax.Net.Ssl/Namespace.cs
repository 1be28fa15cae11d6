// Stand-in for the namespace Javax.Net.Ssl (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Javax.Net.Ssl
{
    internal static class NamespaceMarker
    {
    }
}
