// Stand-in for Microsoft.AppCenter.Crashes.Crashes (App Center SDK): the project only names it
// when starting App Center; no crash reports are collected.
namespace Microsoft.AppCenter.Crashes
{
    public static partial class Crashes
    {
    }
}
