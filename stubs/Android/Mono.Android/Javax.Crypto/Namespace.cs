// Stand-in for the namespace Javax.Crypto (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Javax.Crypto
{
    internal static class NamespaceMarker
    {
    }
}
