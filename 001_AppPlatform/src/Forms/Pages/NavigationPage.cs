/*
 * Wraps a root page in a Xamarin.Forms navigation stack and sets its left bar button from the
 * argument, None by default.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
    public class NavigationPage : Xamarin.Forms.NavigationPage
    {
        public static bool IOSUseLightStatusBar { get; set; }

        public NavigationPage(ContentPage page, NavigationBarLeftButton leftButton = NavigationBarLeftButton.None) : base(page)
        {
            page.UpdateNavigationBar(leftButton);
        }
    }
}
