/*
 * Shows a landing screen with a background image and a single getting-started button, with the
 * navigation bar hidden. It hands a one-time result to whoever awaits WaitForResult. That result
 * completes with true either when the button is tapped or when the page appears while a remembered
 * login is stored. Both paths check IsCompleted first, so the result is set only once per page
 * instance. SetupLayout adds controls created in SetupControls, so SetupControls has to run first.
 */
using App.Platform.Forms.Controls;
using App.Platform.Forms.Extensions;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Services.PreferenceService;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Models;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Threading.Tasks;
using ZXing.Net.Mobile.Forms;
using ZXing.OneD;
using Xamarin.Forms;
using NavigationPage = Xamarin.Forms.NavigationPage;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;
using App.Platform.Services;
using Plugin.Calendars.Abstractions;
using Member.Base.Api.Models;
using App.Platform.Models;

namespace Member.Base.Pages.Auth
{
    [Provides(typeof(GettingStartedPage))]
    public class GettingStartedPage : AsyncContentPage
    {
        protected Image ClubLogoImage;

        protected Grid PageLayout;

        protected override bool IsBottomTabBarEnabled => false;
        public Image BackgroundImageControl { get; set; }

        public Button GettingStartedButton { get; set; }

        public Button JoinButton { get; set; }

        public Image PoweredByBrasaliaImage { get; set; }

        /// <summary>
        /// Completed at most once. Every later WaitForResult call on this page returns the same
        /// true at once.
        /// </summary>
        protected TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();

        protected override void SetupControls()
        {
            ClubLogoImage = new Image();
            NavigableElementHelper.SetStyleClass(ClubLogoImage, "ClubLogoImage");

            BackgroundImageControl = new Image 
            { 
                StyleClass = new[] { "ImageBackgroundImage" }, 
                ClassId = "BackgroundImage" 
            };

            GettingStartedButton = new Button
            {
                AutomationId = "StartedId",
                Text = Localization.GettingStartedPage.GettingStartedButtonText,
                StyleClass = new[] { "ButtonGettingStarted" },
                ClassId = "GettingStarted",
                StyleId = "GET STARTED",
                Command = new Command(GettingStartedButtonClick)
            };

            // Both calls hide the bar: one through the Forms attached property, one through the
            // page helper.
            NavigationPage.SetHasNavigationBar(this, false);
            HideNavigationBar();
        }

        protected override void SetupLayout()
        {
            PageLayout = new Grid();
            NavigableElementHelper.SetStyleClass(PageLayout, "PageLayout");
            
            // The grid has no row or column definitions, so both children share one cell and the
            // button is drawn over the background image.
            PageLayout.Children.Add(BackgroundImageControl);
            PageLayout.Children.Add(GettingStartedButton);

            Content = PageLayout;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // A non-null RememberMe is treated as already logged in.
            bool isLoggedIn = (Resolver.Resolve<PreferencesService>() as BasePreferencesService).RememberMe != null;

            // The IsCompleted guard matters because SetResult throws if the task already has a
            // result, for example after a tap followed by a reappearance.
            if (isLoggedIn && !taskSource.Task.IsCompleted)
            {
                taskSource.SetResult(true);
            }
        }

        public void GettingStartedButtonClick()
        {
            // Repeated taps after the first are ignored for the same reason.
            if (taskSource.Task.IsCompleted)
                return;

            taskSource.SetResult(true);
        }

        public async Task<bool> WaitForResult() => await taskSource.Task;

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void LoadCustomSignupUrl() { }
    }
}
