/*
 * Menu variant that adds logout and settings buttons and a safe-area-padded layout on top of the
 * base menu controls.
 */
using App.Platform.Ioc;
using Member.Base.Cells;
using Member.Base.Commands;
using App.Platform.Utils;
using Member.Base.Pages.Settings;
using Member.Base.Services.SettingsService;

using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Member.Base.Services;
#pragma warning disable 4014

namespace Member.Base.Pages.Menu
{
    public class ModernMenuPage : MenuPage
    {
        
        public Button SettingsButton { get; set; }
        public Button LogoutButton { get; set; }
        
        /// <summary>
        /// Base controls are built first, so MainList and VersionLabel already exist for
        /// SetupLayout.
        /// </summary>
        protected override void SetupControls()
        {
            base.SetupControls();
            
            LogoutButton = new Button
            {
                Text = Localization.MenuPage.LogoutButton,
                StyleClass = new[] { "LogoutButton" },
                Command = new Command(() => Resolver.Resolve<UserConfigService>().LogOut(false))
            };
            
            SettingsButton = new Button
            {
                Text = Localization.MenuPage.SettingsButton,
                StyleClass = new[] { "SettingsButton" },
                Command = new DetailNavigationCommand<SettingsPage>()
            };
        }

        /// <summary>
        /// Replaces the base layout: padded top and bottom by the device safe area, it stacks the
        /// list, version label, a button row and a separator box.
        /// </summary>
        protected override void SetupLayout()
        {
            var safeArea = Resolver.Resolve<IDevice>().SafeArea;
            
            var mainLayout = new StackLayout
            {
                StyleClass = new[] { "MainLayout" },
                Padding = new Thickness(0, safeArea.Top, 0, safeArea.Bottom)
            };

            mainLayout.Children.Add(MainList);
            mainLayout.Children.Add(VersionLabel);

            var grid = new Grid();
            // AddHorizontal puts logout and settings side by side in one grid row.
            grid.Children.AddHorizontal(LogoutButton);
            grid.Children.AddHorizontal(SettingsButton);
            
            mainLayout.Children.Add(grid);
            
            mainLayout.Children.Add(new BoxView
            {
                StyleClass = new[] { "RightSeparator" }
            });

            Content = mainLayout;
        }
    }
}
