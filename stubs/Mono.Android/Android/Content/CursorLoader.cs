// Stands in for Mono.Android's Android.Content.CursorLoader: a loader that queries the ContentResolver.
namespace Android.Content
{
    public class CursorLoader : Loader
    {
        private readonly Android.Net.Uri uri;
        private readonly string[] projection;
        private readonly string selection;
        private readonly string[] selectionArgs;
        private readonly string sortOrder;

        public CursorLoader(Context context, Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            : base(context)
        {
            this.uri = uri;
            this.projection = projection;
            this.selection = selection;
            this.selectionArgs = selectionArgs;
            this.sortOrder = sortOrder;
        }

        public override Java.Lang.Object LoadInBackground()
        {
            // Only runs the query, unlike Android's CursorLoader, which also registers a content
            // observer on the cursor.
            return (Java.Lang.Object) Context.ContentResolver.Query(uri, projection, selection, selectionArgs, sortOrder);
        }
    }
}
