/*
 * Collects the current password, the new one and its repetition in three masked entry cells, with
 * a toolbar button that runs Save. Save passes the three texts to the static ChangePasswordAsync,
 * then shows a success alert and pops the page only when that returns true. The server does all
 * the checking. ChangePasswordAsync takes the page and localization as arguments, so it needs no
 * instance of this page to send the change and show its error.
 */
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models.Serialize.User;
using Member.Base.Api.Models.Sessions.ChangePassword;
using Xamarin.Forms;
using EntryCell = Member.Base.Cells.EntryCell;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Settings
{
    /// <summary>
    /// Changes the member's password: the current one, the new one and its repetition go to the
    /// server, which checks them.
    /// </summary>
    [Provides(typeof(SettingsChangePasswordPage))]
    public class SettingsChangePasswordPage : AsyncContentPageWithIntent<EmptyIntent>
    {
        public static bool IsAvalaible { get; set; } = true;

        protected EntryCell CurrentPasswordCell { get; set; }

        protected EntryCell NewPasswordCell { get; set; }

        protected EntryCell PasswordConfirmationCell { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();
            // The title is set here, alongside the cells, rather than in a constructor.
            Title = Localization.SettingsPage.ChangePassword;

            // The cells must exist before SetupLayout, which puts them into the table.
            CurrentPasswordCell = CreatePasswordCell(Localization.ChangePasswordPage.CurrentPasswordLabel);
            NewPasswordCell = CreatePasswordCell(Localization.ChangePasswordPage.NewPasswordLabel);
            PasswordConfirmationCell = CreatePasswordCell(Localization.ChangePasswordPage.PasswordConfirmationLabel);
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            Content = new StackLayout
            {
                Children =
                {
                    new TableView
                    {
                        Root = new TableRoot("")
                        {
                            new TableSection("") { CurrentPasswordCell, NewPasswordCell, PasswordConfirmationCell }
                        }
                    }
                }
            };
        }

        protected override void SetupToolbar()
        {
            ToolbarElements.Add(new Button { StyleClass = new[] { "ToolbarLayoutButtonToolbarRectangleButton" }, ClassId = "ToolbarRectangleButton", Command = new Command(Save), Text = Localization.SettingsProfilePage.SaveButtonText });
        }

        public async void Save()
        {
            // The texts are read at tap time, so the values currently in the cells are what is
            // sent.
            if (await ChangePasswordAsync(this, Localization, CurrentPasswordCell.ValueEntry.Text, NewPasswordCell.ValueEntry.Text, PasswordConfirmationCell.ValueEntry.Text))
            {
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Success, Localization.ChangePasswordPage.SuccessMessage, Localization.SettingsEditBillingAddressPage.Ok);
                // The page is left only on success; after a refusal the member stays here with the
                // typed values still in place.
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// An entry cell that hides what is typed; its caption is also its placeholder.
        /// </summary>
        public static EntryCell CreatePasswordCell(string label)
        {
            // The caption doubles as the placeholder, so an empty cell shows its own name.
            var cell = new EntryCell { Label = label, Placeholder = label };
            cell.ValueEntry.IsPassword = true;
            return cell;
        }

        /// <summary>
        /// Sends the change; when the server refuses it, the first error is shown on the page and
        /// false comes back.
        /// </summary>
        public static async Task<bool> ChangePasswordAsync(Page page, Localization localization, string currentPassword, string newPassword, string passwordConfirmation)
        {
            // The request carries the three values unchanged; nothing is checked on this side
            // before sending.
            var response = await new SessionsController().ChangePasswordAsync(new Request
            {
                User = new Password
                {
                    CurrentPassword = currentPassword,
                    NewPassword = newPassword,
                    PasswordConfirmation = passwordConfirmation,
                }
            });

            // Success needs both a success status and no returned error. A success status with one
            // error in the list still counts as a failure, and so does a failing status with no
            // errors.
            var error = response.User?.Errors?.FirstOrDefault();
            if (error == null && response.IsSuccessStatusCode)
                return true;

            // A field or error type without a text of its own gets the generic one.
            var message = localization.SettingsEditBillingAddressPage.UnknownError;
            // The texts are looked up first by the field the error is on, then by its error type.
            // If the field is null or either key is missing, the message stays the generic one.
            if (error?.On != null && localization.ChangePasswordPage.Errors.TryGetValue(error.On, out var texts) && texts.TryGetValue(error.Type, out var text))
                message = text;

            // The alert is awaited, so false comes back only after the member has dismissed it.
            await page.DisplayAlert(localization.SettingsEditBillingAddressPage.Error, message, localization.SettingsEditBillingAddressPage.Ok);
            return false;
        }
    }
}
