using App.Platform.Ioc;
using Xamarin.Forms;
using ContentPage = App.Platform.Forms.Pages.ContentPage;

namespace Member.Base.Pages
{
    /// <summary>
    /// Holds the main page with a spinner while the app starts and signs in, before the first
    /// real page is shown.
    /// </summary>
    [Provides(typeof(StubPage))]
    public class StubPage : ContentPage
    {
        protected override bool IsBottomTabBarEnabled => false;

        public StubPage()
        {
            HideNavigationBar();
            Content = new ActivityIndicator
            {
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
        }
    }
}
