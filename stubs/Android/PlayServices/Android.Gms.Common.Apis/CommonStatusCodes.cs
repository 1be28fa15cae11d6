// Stand-in for Android.Gms.Common.Apis (Google Play services base): the project imports the
// namespace; only the status code of success is here.
namespace Android.Gms.Common.Apis
{
    public partial class CommonStatusCodes : Java.Lang.Object
    {
        public const int Success = 0;
    }
}
