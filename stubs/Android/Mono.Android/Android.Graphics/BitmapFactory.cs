// Stand-in for Android.Graphics.BitmapFactory (Mono.Android): image bytes give a bitmap that keeps no
// pixels (see Bitmap); no bytes give none.
namespace Android.Graphics
{
    public partial class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) =>
            data == null || length <= 0 ? null : Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
    }
}
