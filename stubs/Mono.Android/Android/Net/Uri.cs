// Stands in for Mono.Android's Android.Net.Uri: a URI kept as the text it was parsed from.
namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
