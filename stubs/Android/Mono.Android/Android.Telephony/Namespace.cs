// Stand-in for the namespace Android.Telephony (Mono.Android): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace Android.Telephony
{
    internal static class NamespaceMarker
    {
    }
}
