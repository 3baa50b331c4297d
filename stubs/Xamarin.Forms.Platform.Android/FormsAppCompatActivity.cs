// Stands in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that hosts a
// Forms application and passes it the lifecycle and the back key.
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private bool _started;

        public Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application;
            Xamarin.Forms.Application.SetCurrentApplication(application);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (!_started)
            {
                _started = true;
                Application?.SendStart();
            }
            else
            {
                Application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            Application?.SendSleep();
        }

        /// <summary>
        /// The page gets the back key first; only what it leaves reaches the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (Application?.MainPage?.SendBackButtonPressed() == true)
                return;

            base.OnBackPressed();
        }
    }
}
