/*
 * Edits either the member's billing address or their shipping address, depending on the intent
 * type, using one set of cells that bind by property name to whatever object becomes the table's
 * binding context. LoadPageAsync writes to CountryCell, the switch and TableView, so SetupControls
 * must already have created them. Each load fetches the profile and the country list, then binds
 * the table to the profile itself for billing or to its ShippingAddress for shipping. Save sends
 * the whole profile back, then either shows the first server error or reloads the page and
 * confirms.
 */
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Lookups;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Profile.Update;
using Member.Base.Api.Models.Serialize.Profile;
using Member.Base.Cells;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Country = App.Platform.Api.Fields.Country;
using EntryCell = Member.Base.Cells.EntryCell;
using TableView = App.Platform.Forms.Controls.TableView;

namespace Member.Base.Pages.Settings
{
    [Provides(typeof(SettingsEditBillingAddressPage))]
    public class SettingsEditBillingAddressPage : AsyncContentPageWithIntent<EditBillingAddressIntent>
    {
        /// <summary>
        /// Save always sends this object; in shipping mode the cells edit Model.ShippingAddress
        /// rather than Model's own address fields.
        /// </summary>
        public Form Model { get; set; }
        public List<Country> CountriesList { get; set; }

        protected TableView TableView { get; set; }
        protected Switch BillingAsShippingSwitch { get; set; }
        protected SelectOptionCell<Country> CountryCell { get; set; }

        protected override async Task LoadPageAsync()
        {
            // Any intent type other than Billing gets the shipping title here and the shipping
            // binding below.
            Title = Intent.Type == EditBillingAddressIntentType.Billing ? Localization.SettingsEditBillingAddressPage.BillingTitle : Localization.SettingsEditBillingAddressPage.ShippingTitle;

            var response = await new ProfileController().ShowAsync();
            Model = response.User;
            // This runs before the binding context is set, so the shipping branch binds to
            // ShippingAddress as it stands after this call.
            Model.PopulateShippingAddress();

            var countriesResponse = await new CountriesController().IndexAsync();
            CountriesList = countriesResponse.Countries;

            // The countries are fetched again on every load, including the reload that follows a
            // successful save.
            CountryCell.OptionList = CountriesList;
            if (Intent.Type == EditBillingAddressIntentType.Billing)
            {
                (BillingAsShippingSwitch.Parent as View).IsVisible = false;
                TableView.BindingContext = Model;
            }
            else
            {
                // If this changes IsToggled, the Toggled handler fires, copying or restoring the
                // shipping address and locking the table, before the binding context is set on the
                // next line.
                BillingAsShippingSwitch.IsToggled = Model.IsBillingAsShipping;
                TableView.BindingContext = Model.ShippingAddress;
            }
        }

        /// <summary>
        /// Each entry binds by property name, such as "Name" or "Address1", not to a fixed object,
        /// so the same cells can edit the profile or its ShippingAddress as long as both expose
        /// these names.
        /// </summary>
        protected override void SetupControls()
        {
            var nameCell = new EntryCell { Label = Localization.SettingsProfilePage.NameLabel, Placeholder = Localization.SettingsProfilePage.NamePlaceholder };
            nameCell.View.StyleId = "Name Cell";
            nameCell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.Name));
            var titleCell = new EntryCell { Label = Localization.SettingsProfilePage.TitleLabel, Placeholder = Localization.SettingsProfilePage.TitlePlaceholder };
            titleCell.View.StyleId = "Title Cell";
            titleCell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.Title));
            var mobileNoCell = new EntryCell { Label = Localization.SettingsProfilePage.MobileNumberLabel, Placeholder = Localization.SettingsProfilePage.MobileNumberPlaceholder };
            mobileNoCell.View.StyleId = "Mobile No Cell";
            mobileNoCell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.MobileNo));
            var address1Cell = new EntryCell { Label = Localization.SettingsProfilePage.Address1Label, Placeholder = Localization.SettingsProfilePage.Address1Placeholder };
            address1Cell.View.StyleId = "Address 1 Cell";
            address1Cell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.Address1));
            var address2Cell = new EntryCell { Label = Localization.SettingsProfilePage.Address2Label, Placeholder = Localization.SettingsProfilePage.Address2Placeholder };
            address2Cell.View.StyleId = "Address 2 Cell";
            address2Cell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.Address2));
            var townCell = new EntryCell { Label = Localization.SettingsProfilePage.TownLabel, Placeholder = Localization.SettingsProfilePage.TownPlaceholder };
            townCell.View.StyleId = "Town Cell";
            townCell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.Town));
            var postcodeCell = new EntryCell { Label = Localization.SettingsProfilePage.PostcodeLabel, Placeholder = Localization.SettingsProfilePage.PostcodePlaceholder };
            postcodeCell.View.StyleId = "Postcode Cell";
            postcodeCell.ValueEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(Model.Postcode));
            // Country options are displayed by Name; ValuePropertyName names Id as the value that
            // the selected option stands for.
            CountryCell = new SelectOptionCell<Country>(Navigation, Localization.SettingsProfilePage.CountryLabel, index => index.Name)
            {
                Label = Localization.SettingsProfilePage.CountryLabel,
                TitlePropertyName = nameof(Country.Name),
                DescriptionPropertyName = nameof(Country.Description),
                ValuePropertyName = nameof(Country.Id)
            };
            CountryCell.View.StyleId = "Country Cell";
            // The selection binds to CountryId on whichever object is the current binding context.
            CountryCell.SetBinding(SelectOptionCell<Country>.SelectedOptionProperty, nameof(Model.CountryId));

            TableView = new TableView
            {
                Root = new TableRoot("")
                {
                    new TableSection("")
                    {
                        // Cells appear in the order listed here, not the order in which they were
                        // created above.
                        titleCell,
                        nameCell,
                        CountryCell,
                        address1Cell,
                        address2Cell,
                        townCell,
                        postcodeCell,
                        mobileNoCell
                    }
                }
            };

            BillingAsShippingSwitch = new Switch { StyleClass = new[] { "UseBillingAsShippingLayoutSwitch" } };
            // Turning the switch on copies billing into shipping and locks the table so the copied
            // values can't be edited; turning it off restores the earlier shipping address and
            // unlocks the table. The null values clear the disabled style class and ClassId.
            BillingAsShippingSwitch.Toggled += (sender, e) =>
            {
                if (e.Value)
                {
                    Model.SetBillingAddressAsShipping();
                }
                else
                {
                    Model.RestorePreviousShippingAddress();
                }
                TableView.IsEnabled = !e.Value;
                TableView.StyleClass = e.Value ? new[] { "TableViewDisabled" } : null;
                TableView.ClassId = e.Value ? "Disabled" : null;
            };
        }

        protected override void SetupLayout()
        {
            // The base layout runs first, and then its Content is replaced with the table and the
            // switch row.
            base.SetupLayout();
            Content = new StackLayout
            {
                Children =
                {
                    TableView,
                    new StackLayout
                    {
                        StyleClass = new[] { "UseBillingAsShippingLayout" },
                        ClassId = "UseBillingAsShippingLayout",
                        Children =
                        {
                            new Label { StyleClass = new[] { "UseBillingAsShippingLayoutLabel" }, Text = Localization.SettingsEditBillingAddressPage.UseBillingAsShippingLabel },
                            BillingAsShippingSwitch
                        }
                    }
                }
            };
        }

        protected override void SetupToolbar()
        {
            // The command calls Save, an async void method, without awaiting it.
            ToolbarElements.Add(new Button { StyleClass = new[] { "ToolbarLayoutButtonToolbarRectangleButton" }, ClassId = "ToolbarRectangleButton", Command = new Command(Save), Text = Localization.SettingsProfilePage.SaveButtonText });
        }

        /// <summary>
        /// Posts the whole Model and reports only the first returned error.
        /// </summary>
        public async void Save()
        {
            var request = new Request { User = Model };
            var response = await new ProfileController().UpdateAsync(request);
            // A null response, user or Errors gives null, and null > 0 is false, so each of those
            // cases takes the success branch.
            if (response?.User?.Errors?.Count > 0)
            {
                var error = response.User.Errors[0];
                string errorMessage = Localization.SettingsEditBillingAddressPage.UnknownError;
                try
                {
                    // Looks up the message by the error's field (On) and then its Type; if either
                    // lookup throws, for example on a missing key, the generic UnknownError text
                    // set above is kept.
                    errorMessage = Localization.SettingsProfilePage.Errors[error.On][error.Type];
                }
                catch { }
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, errorMessage, Localization.SettingsEditBillingAddressPage.Ok);
            }
            else
            {
                // Reloading before the alert refreshes the form from the server, so it shows what
                // was saved.
                await LoadPageAsync();
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Success, Localization.SettingsEditBillingAddressPage.SuccessMessage, Localization.SettingsEditBillingAddressPage.Ok);
            }
        }
    }
}
