/*
 * Home screen that reloads the next occurrence whenever the page appears, and asks the application
 * to check for a newer version on first appearance only.
 */
using App.Platform.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PlatformApplication = App.Platform.Forms.Application;

namespace Member.Base.Pages.Home
{
    [XamlRef("HomePage")]
    [Provides(typeof(HomePage))]
    public class HomePage : AsyncContentPage
    {
        /// <summary>
        /// Static, so the check runs for the first appearance of any HomePage instance, not once
        /// per instance.
        /// </summary>
        private static bool _versionChecked = false;
        
        protected Views.HomePageOccurrenceView OccurrenceView { get; set; }

        protected override void SetupUI()
        {
            Title = Localization.HomePage.Title;
            NavigationPage.SetBackButtonTitle (this, "" );
            
            base.SetupUI();
        }
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (OccurrenceView != null)
            {
                await OccurrenceView.LoadNextOccurrence();
            }

            if (!_versionChecked)
            {
                // Set before awaiting, so appearing again while the check runs starts no second
                // check.
                _versionChecked = true;
                await (Resolver.Resolve<PlatformApplication>() as Application)?.CheckForNewVersion();
            }            
        }  
    }
}
