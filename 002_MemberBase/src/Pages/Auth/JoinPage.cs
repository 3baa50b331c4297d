/*
 * Builds a sign-up form over a full-screen background image, with an optional home-club picker,
 * and submits it through the sessions controller. SetupControls creates the entries and buttons,
 * and SetupLayout stacks them in a scroll view laid over the image. LoadPageAsync fills the picker
 * with top-level clubs, but only when the picker's layout is visible. Join builds the sign-up
 * request from the entries and the chosen club and sends it while the loading layout wraps the
 * join button. On success it goes to the success page; otherwise it shows an alert whose text
 * comes from the profile or password error tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Clubs;
using Xamarin.Forms;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;
using LocationsRequest = Member.Base.Api.Models.Locations.Index.Request;
using SignUpRequest = Member.Base.Api.Models.Sessions.SignUp.Request;

namespace Member.Base.Pages.Auth
{
    /// <summary>
    /// Sign-up for new members: name, email, password and, where the app shows it, a home club.
    /// A good sign-up goes on to JoinSuccessPage; the sign-in button goes back to the login.
    /// </summary>
    public class JoinPage : AsyncContentPage
    {
        protected override bool IsBottomTabBarEnabled => false;

        public Image BackgroundImageControl { get; set; }

        public ExtendedEntry FirstNameEntry { get; set; }

        public ExtendedEntry SurnameEntry { get; set; }

        public ExtendedEntry EmailEntry { get; set; }

        public ExtendedEntry PasswordEntry { get; set; }

        /// <summary>
        /// Hidden unless the app turns it on.
        /// </summary>
        public StackLayout SelectHomeLocationLayout { get; set; }

        public Picker HomeLocationPicker { get; set; }

        public Button JoinButton { get; set; }

        public LoadingStackLayout JoinButtonLoadingStackLayout { get; set; }

        public View SignInButton { get; set; }

        protected override void SetupControls()
        {
            BackgroundImageControl = new Image { StyleClass = new[] { "BackgroundImageControl" } };

            // The email and password entries reuse the login page's placeholders, so both forms
            // label these fields the same way.
            FirstNameEntry = NewEntry(Localization.JoinPage.FirstNamePlaceholder, "FirstNameEntryId");
            SurnameEntry = NewEntry(Localization.JoinPage.SurnamePlaceholder, "SurnameEntryId");
            EmailEntry = NewEntry(Localization.LoginPage.UsernamePlaceholder, "EmailEntryId");
            EmailEntry.Keyboard = Keyboard.Email;
            PasswordEntry = NewEntry(Localization.LoginPage.PasswordPlaceholder, "PassEntryId");
            PasswordEntry.IsPassword = true;

            // ItemDisplayBinding shows each club by its Name, while SelectedItem stays the whole
            // Location object, which Join reads for its Id.
            HomeLocationPicker = new Picker
            {
                AutomationId = "HomeLocationPickerId",
                Title = Localization.JoinPage.HomeLocationLabel,
                ItemDisplayBinding = new Binding(nameof(Location.Name)),
            };
            // Starts hidden, and LoadPageAsync checks this same IsVisible flag to decide whether
            // to fetch any clubs, so the flag must be set before the page loads.
            SelectHomeLocationLayout = new StackLayout
            {
                StyleClass = new[] { "SelectHomeLocationLayout" },
                IsVisible = false,
                Children =
                {
                    new Label { Text = Localization.JoinPage.HomeLocationLabel },
                    HomeLocationPicker
                }
            };

            JoinButton = new Button
            {
                StyleClass = new[] { "JoinButton" },
                Text = Localization.Join,
                Command = new Command(Join),
            };
            JoinButtonLoadingStackLayout = new LoadingStackLayout { Children = { JoinButton } };

            // Goes back to the login page through the application's ShowLoginPage, passing true,
            // instead of pushing a new page from here.
            SignInButton = new Button
            {
                StyleClass = new[] { "SignInButton" },
                Text = Localization.LoginPage.LoginButtonText,
                Command = new Command(() => (Resolver.Resolve<App.Platform.Forms.Application>() as Application).ShowLoginPage(true)),
            };
        }

        protected override void SetupLayout()
        {
            HideNavigationBar();

            // Both children are pinned at the origin and sized to the parent's width and height,
            // so the scroll view covers the background image exactly; the image is added first and
            // so is drawn underneath.
            Content = new RelativeLayout
            {
                Children =
                {
                    {
                        BackgroundImageControl,
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    },
                    {
                        new ScrollView
                        {
                            Content = new StackLayout
                            {
                                StyleClass = new[] { "FormLayout" },
                                Children =
                                {
                                    FirstNameEntry,
                                    SurnameEntry,
                                    EmailEntry,
                                    PasswordEntry,
                                    SelectHomeLocationLayout,
                                    JoinButtonLoadingStackLayout,
                                    SignInButton
                                }
                            }
                        },
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    }
                }
            };
        }

        protected override async Task LoadPageAsync()
        {
            // The clubs to pick from are only fetched when the picker shows.
            if (!SelectHomeLocationLayout.IsVisible)
                return;

            // Asks only for locations that are not hidden, sorted by name, so the picker lists
            // visible clubs alphabetically.
            var response = await new LocationsController().IndexAsync(new LocationsRequest
            {
                UnifiedFilters = new LocationsRequest.UnifiedFiltersHash { Hidden = false },
                UnifiedSorting = new LocationsRequest.UnifiedSortingHash { Name = true }
            });
            // Keeps only locations without a ParentId, so child locations never appear in the
            // picker; if the response or its list is null, ItemsSource becomes null and the picker
            // is empty.
            HomeLocationPicker.ItemsSource = response?.Locations?.Where(x => !x.ParentId.HasValue).ToList();
        }

        protected async void Join()
        {
            // The name joins first name and surname with a space and then trims it, so "Ana" with
            // an empty surname gives "Ana", and two empty entries give an empty name.
            var request = new SignUpRequest
            {
                User = new SignUpRequest.UserHash
                {
                    Name = $"{FirstNameEntry.Text} {SurnameEntry.Text}".Trim(),
                    Email = EmailEntry.Text,
                    Password = PasswordEntry.Text,
                    HomeLocationId = (HomeLocationPicker.SelectedItem as Location)?.Id,
                }
            };

            var response = await JoinButtonLoadingStackLayout.WaitFor(new SessionsController().SignUpAsync(request));

            // Only the first error on the user is shown, even if the server returns several.
            var error = response.User?.Errors?.FirstOrDefault();
            // Success needs both no user error and a success status; a success status that still
            // carries a user error falls through to the alert.
            if (error == null && response.IsSuccessStatusCode)
            {
                new RootNavigationCommand<EmptyIntent, JoinSuccessPage>().Execute(null);
                return;
            }

            // The profile's and the password's texts cover the fields of a sign-up; any other
            // error gets the generic text.
            var message = Localization.SettingsEditBillingAddressPage.UnknownError;
            if (error != null)
                message = ErrorText(Localization.SettingsProfilePage.Errors, error) ?? ErrorText(Localization.ChangePasswordPage.Errors, error) ?? message;

            await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, message, Localization.SettingsEditBillingAddressPage.Ok);
        }

        private static string ErrorText(Dictionary<string, Dictionary<ErrorType, string>> texts, Brasalia.Core.Api.Models.Serialize.Error.Index error)
        {
            // Returns null unless the error names a field (On), the table has that field, and the
            // field's map has the error's Type. For example, an error on a field that only the
            // password table lists misses the profile table and is found in the password table.
            return error.On != null && texts.TryGetValue(error.On, out var byType) && byType.TryGetValue(error.Type, out var text) ? text : null;
        }

        private static ExtendedEntry NewEntry(string placeholder, string automationId)
        {
            // Every form entry gets the same style class, so only the placeholder and automation
            // id differ between them.
            return new ExtendedEntry
            {
                AutomationId = automationId,
                StyleClass = new[] { "FormLayoutExtendedEntry" },
                Placeholder = placeholder,
            };
        }
    }
}
