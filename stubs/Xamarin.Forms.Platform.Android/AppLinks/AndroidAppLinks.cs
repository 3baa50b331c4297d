// Stands in for Xamarin.Forms.Platform.Android.AppLinks: app links reach the app as intents here,
// so there is nothing to index.
using Android.App;

namespace Xamarin.Forms.Platform.Android.AppLinks
{
    public static class AndroidAppLinks
    {
        public static void Init(Activity activity)
        {
        }
    }
}
