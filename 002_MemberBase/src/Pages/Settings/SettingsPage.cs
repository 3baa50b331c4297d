/*
 * Builds the settings menu as one table section of command cells, adding each entry only when its
 * page's static availability flag or the current session's settings allow it. The order of the Add
 * calls sets the menu order. Most entries push their page through a NavigationCommand. The
 * tutorial entry instead replaces the application's main page and shows the root page again once
 * the tutorial returns a result.
 */
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Cells;
using Member.Base.Pages.Commitment;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using Xamarin.Forms;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Settings
{
    [Provides(typeof(SettingsPage))]
    public class SettingsPage : AsyncContentPageWithIntent<EmptyIntent>
    {
        public SettingsPage()
        {
            Title = Localization.SettingsPage.Title;
        }

        protected override void SetupLayout()
        {
            // A new section is created on each call, so entries from an earlier call are not
            // carried over.
            Selection = new TableSection("");

            if (SettingsProfilePage.IsAvailable)
                Selection.Add(new CommandCell { Label = Localization.SettingsPage.Profile.ToUpper(), Command = new NavigationCommand<EmptyIntent, SettingsProfilePage>(Navigation) });

            if (SettingsBillingPage.IsAvailable)
                Selection.Add(new CommandCell { Label = Localization.SettingsPage.Billing.ToUpper(), Command = new NavigationCommand<EmptyIntent, SettingsBillingPage>(Navigation) });

            var runtimeSettings = Resolver.Resolve<IRuntimeSettingsService>();
            // With no current club settings, walletSettings is null and the == true test is false,
            // so the wallet entry is left out.
            var walletSettings = runtimeSettings.Session.CurrentClubSettings?.WalletSettings;
            if (walletSettings?.WalletEnabled == true)
                Selection.Add(new CommandCell { Label = string.Format(Localization.SettingsWalletPage.TitleTemplate, walletSettings.WalletName).ToUpper(), Command = new NavigationCommand<EmptyIntent, SettingsWalletPage>(Navigation) });

            if (SettingsChangePasswordPage.IsAvalaible)
                Selection.Add(new CommandCell { Label = Localization.SettingsPage.ChangePassword.ToUpper(), Command = new NavigationCommand<EmptyIntent, SettingsChangePasswordPage>(Navigation) });

            if (UIConfig.TutorialAssets != null)
            {
                Selection.Add(new CommandCell
                {
                    Label = Localization.AppTutorial,
                    Command = new Command(async () =>
                    {
                        // Resolves the platform application and casts it to this app's Application
                        // type to reach SetMainPage and ShowRootPage.
                        var app = Resolver.Resolve<App.Platform.Forms.Application>() as Application;
                        var page = Resolver.Resolve<TutorialCommitmentPage>();
                        app.SetMainPage(page);
                        // ShowRootPage runs only after the tutorial page reports a result.
                        await page.WaitForResult();
                        app.ShowRootPage();
                    })
                });
            }

            if (SettingsPreferencesPage.IsAvailable)
                Selection.Add(new CommandCell { Label = Localization.SettingsPage.Preferences.ToUpper(), Command = new NavigationCommand<EmptyIntent, SettingsPreferencesPage>(Navigation) });

            if (SettingsPermissionsPage.IsAvailable)
            {
                // The permissions entry needs both the flag and at least one linked client; a null
                // profile or list gives null > 0, which is false.
                if (runtimeSettings.Session.CurrentUserProfile?.LinkedClients?.Count > 0)
                    Selection.Add(new CommandCell { Label = Localization.SettingsPage.Permissions.ToUpper(), Command = new NavigationCommand<EmptyIntent, SettingsPermissionsPage>(Navigation) });
            }

            Content = new StackLayout
            {
                Children =
                {
                    new TableView { Root = new TableRoot("") { Selection } }
                }
            };
        }

        public TableSection Selection { get; set; }

        protected void LogOut()
        {
            Resolver.Resolve<UserConfigService>().LogOut(false, null);
        }
    }
}
