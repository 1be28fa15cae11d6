// Stand-in for AndroidX.Core.View.GravityCompat (AndroidX): the relative gravity values.
namespace AndroidX.Core.View
{
    public partial class GravityCompat : Java.Lang.Object
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }
}
