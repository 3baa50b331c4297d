/*
 * Asks the member to replace a temporary password, showing the confirmation's text above three
 * password cells built by SettingsChangePasswordPage's helper. On Accept the three entered texts
 * go to SettingsChangePasswordPage.ChangePasswordAsync. Only when that returns true is the base
 * confirmation sent for this confirmation's type and id. A false from either step leaves the page
 * showing so the member can correct the entries.
 */
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Ioc;
using Member.Base.Pages.Settings;
using Xamarin.Forms;
using EntryCell = Member.Base.Cells.EntryCell;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Temporary password: the member replaces the password the club issued before going on;
    /// the change is confirmed once the server has taken it.
    /// </summary>
    [Provides(typeof(ChangeTemporaryPasswordCommitmentPage))]
    public class ChangeTemporaryPasswordCommitmentPage : BaseCommitmentPage
    {
        public Label TextLabel { get; set; }

        protected EntryCell CurrentPasswordCell { get; set; }

        protected EntryCell NewPasswordCell { get; set; }

        protected EntryCell PasswordConfirmationCell { get; set; }

        protected override View SetupBodyLayout()
        {
            TextLabel = new Label { StyleClass = new[] { "TextLabel" } };
            CurrentPasswordCell = SettingsChangePasswordPage.CreatePasswordCell(Localization.ChangePasswordPage.CurrentPasswordLabel);
            NewPasswordCell = SettingsChangePasswordPage.CreatePasswordCell(Localization.ChangePasswordPage.NewPasswordLabel);
            PasswordConfirmationCell = SettingsChangePasswordPage.CreatePasswordCell(Localization.ChangePasswordPage.PasswordConfirmationLabel);
            // The fixed AutomationIds let UI tests find each of the three entries.
            CurrentPasswordCell.ValueEntry.AutomationId = "CurrentPasswordEntryId";
            NewPasswordCell.ValueEntry.AutomationId = "NewPasswordEntryId";
            PasswordConfirmationCell.ValueEntry.AutomationId = "PasswordConfirmationEntryId";

            // The root and the section get empty titles, so the three cells show as one untitled
            // group under the text.
            return new StackLayout
            {
                Children =
                {
                    TextLabel,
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

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            // HTML entities in the confirmation text are expanded before display; with no
            // Confirmation the argument is null.
            TextLabel.Text = HtmlUtility.ExpandHtmlEntities(Confirmation?.Text);
        }

        protected override async Task<bool> OnAcceptAsync()
        {
            // The && short-circuits, so a failed password change never reaches base.OnAcceptAsync
            // and no confirmation is sent for a password that was not changed.
            return await SettingsChangePasswordPage.ChangePasswordAsync(this, Localization, CurrentPasswordCell.ValueEntry.Text, NewPasswordCell.ValueEntry.Text, PasswordConfirmationCell.ValueEntry.Text)
                   && await base.OnAcceptAsync();
        }
    }
}
