// Stand-in for Android.Resource (Mono.Android): the framework resource ids the app names. Their
// values are in Android.Content.Res.ResourceTable as "android:<name>".
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Color
        {
            public const int HoloRedLight = 17170454;
            public const int White = 17170443;
        }

        public sealed partial class Id
        {
            public const int Home = 16908332;
            public const int Message = 16908299;
        }

        public sealed partial class String
        {
            public const int Ok = 17039370;
        }
    }
}
