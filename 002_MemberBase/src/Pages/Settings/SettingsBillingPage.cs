/*
 * Builds a fixed table with no loading step: two address rows and a row opening the transaction
 * history. Both address rows open the same edit page and differ only in the Type carried by the
 * intent they pass.
 */
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Cells;
using Xamarin.Forms;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Settings
{
    /// <summary>
    /// The billing section of the settings: the billing and shipping addresses and the history of
    /// payments.
    /// </summary>
    [Provides(typeof(SettingsBillingPage))]
    public class SettingsBillingPage : AsyncContentPageWithIntent<EmptyIntent>
    {
        public static bool IsAvailable { get; set; } = true;

        public SettingsBillingPage()
        {
            // The title is set in the constructor, before any setup step runs.
            Title = Localization.SettingsPage.Billing;
        }

        protected override void SetupLayout()
        {
            Content = new StackLayout
            {
                Children =
                {
                    new TableView
                    {
                        // The root and section get empty captions, so the table shows only the
                        // three rows.
                        Root = new TableRoot("")
                        {
                            new TableSection("")
                            {
                                AddressCell(Localization.SettingsEditBillingAddressPage.BillingTitle, EditBillingAddressIntentType.Billing),
                                AddressCell(Localization.SettingsEditBillingAddressPage.ShippingTitle, EditBillingAddressIntentType.Shipping),
                                new CommandCell { Label = Localization.TransactionsHistoryPage.Title.ToUpper(), Command = new NavigationCommand<EmptyIntent, TransactionsHistoryPage>(Navigation) }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Each tap builds a new intent carrying the type captured for this cell, and runs it
        /// through a navigation command created once per cell. The caption is upper-cased, like the
        /// history row.
        /// </summary>
        private CommandCell AddressCell(string label, EditBillingAddressIntentType type)
        {
            var command = new NavigationCommand<EditBillingAddressIntent, SettingsEditBillingAddressPage>(Navigation);
            return new CommandCell
            {
                Label = label.ToUpper(),
                Command = new Command(() => command.Execute(new EditBillingAddressIntent { Type = type }))
            };
        }
    }
}
