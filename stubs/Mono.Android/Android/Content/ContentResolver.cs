// Stands in for Mono.Android's Android.Content.ContentResolver: queries the content providers, of which this machine has none with rows.
using Android.Database;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }

        /// <summary>
        /// No media or other content is stored here, so every query answers an empty cursor with
        /// the asked-for columns.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return new MatrixCursor(projection ?? new string[0]);
        }
    }
}
