// Stands in for Mono.Android's Android.Content.ContentUris: the URI of one row of a content provider.
namespace Android.Content
{
    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id)
        {
            return Android.Net.Uri.Parse(contentUri + "/" + id);
        }
    }
}
