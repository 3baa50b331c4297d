// Stands in for Mono.Android's Android.App.Instrumentation: what the system (here the host) uses to drive an activity's lifecycle.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            // Calls OnCreate directly; on Android this goes through performCreate, which throws
            // when an override skips the base call.
            activity.OnCreate(icicle);
        }

        public void CallActivityOnStart(Activity activity)
        {
            activity.OnStart();
        }

        public void CallActivityOnRestart(Activity activity)
        {
            activity.OnRestart();
        }

        public void CallActivityOnResume(Activity activity)
        {
            activity.OnResume();
        }

        public void CallActivityOnPause(Activity activity)
        {
            activity.OnPause();
        }

        public void CallActivityOnStop(Activity activity)
        {
            activity.OnStop();
        }

        public void CallActivityOnDestroy(Activity activity)
        {
            activity.OnDestroy();
        }

        public void CallActivityOnNewIntent(Activity activity, Intent intent)
        {
            activity.OnNewIntent(intent);
        }
    }
}
