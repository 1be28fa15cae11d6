// Stand-in for Square.Picasso (Picasso image loader): loads nothing; Into keeps the requested source
// (and size) for the target ImageView, which RequestedSource tells the host and tests.
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Widget;

namespace Square.Picasso
{
    public partial class Picasso : Java.Lang.Object
    {
        private static readonly Picasso Singleton = new Picasso();
        private static readonly ConditionalWeakTable<ImageView, RequestCreator> Requests = new ConditionalWeakTable<ImageView, RequestCreator>();

        private Picasso()
        {
        }

        public static Picasso With(Context context) => Singleton;

        public RequestCreator Load(string path) => new RequestCreator(path);

        // The source last loaded into the view, or null.
        public static string RequestedSource(ImageView target) => Requests.TryGetValue(target, out RequestCreator request) ? request.Source : null;

        internal static void Keep(ImageView target, RequestCreator request) => Requests.AddOrUpdate(target, request);
    }

    public partial class RequestCreator : Java.Lang.Object
    {
        internal RequestCreator(string source)
        {
            Source = source;
        }

        public string Source { get; }
        public int TargetWidth { get; private set; }
        public int TargetHeight { get; private set; }
        public bool IsCenterInside { get; private set; }

        public RequestCreator Resize(int targetWidth, int targetHeight)
        {
            TargetWidth = targetWidth;
            TargetHeight = targetHeight;
            return this;
        }

        public RequestCreator CenterInside()
        {
            IsCenterInside = true;
            return this;
        }

        public void Into(ImageView target) => Picasso.Keep(target, this);
    }
}
