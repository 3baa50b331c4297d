// Stands in for Mono.Android's Android.Content.Intent: an action, the data it acts on and extras.
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public Bundle Extras { get; private set; }

        public Intent PutExtras(Bundle extras)
        {
            Extras = extras;
            return this;
        }
    }
}
