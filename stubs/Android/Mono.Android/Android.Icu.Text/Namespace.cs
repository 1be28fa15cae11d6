// Stand-in for the namespace Android.Icu.Text (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Android.Icu.Text
{
    internal static class NamespaceMarker
    {
    }
}
