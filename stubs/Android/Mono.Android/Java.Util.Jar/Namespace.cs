// Stand-in for the namespace Java.Util.Jar (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Java.Util.Jar
{
    internal static class NamespaceMarker
    {
    }
}
