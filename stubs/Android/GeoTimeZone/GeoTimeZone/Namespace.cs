// Stand-in for the namespace GeoTimeZone (GeoTimeZone): the project imports it and calls nothing in it, so
// only the namespace is declared here.
namespace GeoTimeZone
{
    internal static class NamespaceMarker
    {
    }
}
