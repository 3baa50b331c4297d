/*
 * Loads the member's profile form and binds it to the table, so the default-club picker reads and
 * writes Form.DefaultLocationId. The picker's options are all locations from the runtime settings.
 * Save sends the whole form back and, only when it succeeded, refreshes the session before
 * confirming. Save depends on LoadPageAsync having set Model, which it sends as is.
 */
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Profile.Update;
using Member.Base.Api.Models.Serialize.Profile;
using Member.Base.Cells;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using Xamarin.Forms;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Settings
{
    /// <summary>
    /// The member's preferences kept in the profile: the default club, which the timetable and
    /// the location filters start from.
    /// </summary>
    [Provides(typeof(SettingsPreferencesPage))]
    public class SettingsPreferencesPage : AsyncContentPageWithIntent<EmptyIntent>
    {
        public static bool IsAvailable { get; set; } = true;

        public Form Model { get; set; }

        protected TableView TableView { get; set; }

        protected SelectOptionCell<Location> DefaultLocationCell { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();
            Title = Localization.SettingsPage.Preferences;

            // Options are shown by their Name, while the value carried is the Id, which is what
            // DefaultLocationId holds.
            DefaultLocationCell = new SelectOptionCell<Location>(Navigation, Localization.SettingsPreferencesPage.DefaultLocationLabel, location => location.Name)
            {
                Label = Localization.SettingsPreferencesPage.DefaultLocationLabel,
                TitlePropertyName = nameof(Location.Name),
                ValuePropertyName = nameof(Location.Id),
            };
            DefaultLocationCell.View.StyleId = "Default Location Cell";
            // The binding path is resolved against the form, which becomes the context when
            // LoadPageAsync sets it on the TableView holding this cell.
            DefaultLocationCell.SetBinding(SelectOptionCell<Location>.SelectedOptionProperty, nameof(Form.DefaultLocationId));

            // The table is kept in a property so that LoadPageAsync can set its binding context
            // once the profile arrives.
            TableView = new TableView { Root = new TableRoot("") { new TableSection("") { DefaultLocationCell } } };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            Content = new StackLayout { Children = { TableView } };
        }

        protected override void SetupToolbar()
        {
            ToolbarElements.Add(new Button { StyleClass = new[] { "ToolbarLayoutButtonToolbarRectangleButton" }, ClassId = "ToolbarRectangleButton", Command = new Command(Save), Text = Localization.SettingsProfilePage.SaveButtonText });
        }

        protected override async Task LoadPageAsync()
        {
            var response = await new ProfileController().ShowAsync();
            Model = response.User;

            // The options list holds every location from the runtime settings, not a list taken
            // from the profile response.
            DefaultLocationCell.OptionList = Resolver.Resolve<IRuntimeSettingsService>().Locations.All;
            TableView.BindingContext = Model;
        }

        public async void Save()
        {
            // Model is the form from the load, as changed through the binding, and is sent whole
            // rather than only the changed field.
            var response = await new ProfileController().UpdateAsync(new Request { User = Model });
            // A null response also counts as a failure, because null != true holds. Any returned
            // error, or a failing status, brings up the generic error alert.
            if (response?.User?.Errors?.Count > 0 || response?.IsSuccessStatusCode != true)
            {
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.SettingsEditBillingAddressPage.UnknownError, Localization.SettingsEditBillingAddressPage.Ok);
                return;
            }

            // The session is refreshed so the timetable picks up the new default club.
            await Resolver.Resolve<UserConfigService>().ProceedBackgroundLogin(false);
            // The confirmation appears only after the session refresh has finished.
            await DisplayAlert(Localization.SettingsEditBillingAddressPage.Success, Localization.SettingsPreferencesPage.SuccessMessage, Localization.SettingsEditBillingAddressPage.Ok);
        }
    }
}
