// Stand-in for AndroidX.Loader.Content.CursorLoader (AndroidX Loader): runs its query on the
// context's content resolver.
using Android.Content;

namespace AndroidX.Loader.Content
{
    public partial class CursorLoader : Java.Lang.Object
    {
        readonly Context _context;
        readonly Android.Net.Uri _uri;
        readonly string[] _projection, _selectionArgs;
        readonly string _selection, _sortOrder;

        public CursorLoader(Context context, Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            _context = context;
            _uri = uri;
            _projection = projection;
            _selection = selection;
            _selectionArgs = selectionArgs;
            _sortOrder = sortOrder;
        }

        /// <summary>
        /// No content observer is registered, unlike AndroidX, so later data changes load nothing.
        /// </summary>
        public Java.Lang.Object LoadInBackground() =>
            (Java.Lang.Object)_context.ContentResolver.Query(_uri, _projection, _selection, _selectionArgs, _sortOrder);
    }
}
