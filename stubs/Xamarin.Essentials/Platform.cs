// Stand-in for Xamarin.Essentials' Platform (Android): the activity that shows, which the app's Android code works against.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        /// <summary>
        /// The activity given is the current one; the app has no other.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        /// <summary>
        /// Permissions are granted at once here (see Permissions), so no request waits for these
        /// results.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
