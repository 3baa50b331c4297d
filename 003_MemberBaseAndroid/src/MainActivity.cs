/*
 * Android activity that changes Back handling: when the flyout's detail stack holds one page that
 * is not the home page, Back opens the home page instead.
 */
using App.Platform.Droid.Platform;
using Android.OS;
using Xamarin.Forms;
using Member.Base.Commands;
using App.Platform.Forms;
using Member.Base.Pages.Home;

namespace Member.Base.Android
{
    public class MainActivity : global::App.Platform.Droid.Platform.MainActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder()
                .Build());
            base.OnCreate(bundle);
        }

        public override void OnBackPressed()
        {
            if (global::App.Platform.Forms.Application.Instanse.MainPage is FlyoutPage masterDetailPage)
            {
                // For example, a lone settings page goes to HomePage; a two-page stack or a lone
                // HomePage falls through to default handling.
                if (masterDetailPage.Detail is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count == 1 && !(navigationPage.CurrentPage is HomePage))
                {
                    new DetailNavigationCommand<HomePage>().Execute(null);

                    return;
                }
            }

            base.OnBackPressed();
        }
    }
}
