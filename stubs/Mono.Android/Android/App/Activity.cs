// Stands in for Mono.Android's Android.App.Activity: a screen whose lifecycle methods the host calls through Instrumentation.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        private Window window;
        private LoaderManager loaderManager;

        public Window Window => window ?? (window = new Window(this));

        public LoaderManager LoaderManager => loaderManager ?? (loaderManager = new LoaderManager());

        /// <summary>
        /// Only stored: there is no screen to turn here.
        /// </summary>
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// The intent that started the activity; the host launches it with none.
        /// </summary>
        public Intent Intent { get; set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnRestart()
        {
        }

        protected internal virtual void OnResume()
        {
            IsInBackground = false;
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnStop()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// As on Android, the back key finishes the activity.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        /// <summary>
        /// Set when the task goes to the background, until the activity resumes; the host then
        /// pauses and stops it, and shows it.
        /// </summary>
        public bool IsInBackground { get; private set; }

        /// <summary>
        /// This activity's task is the only one, so it is moved to the back as asked.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            IsInBackground = true;
            return true;
        }
    }
}
