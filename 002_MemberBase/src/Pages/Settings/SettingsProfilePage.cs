/*
 * Shows and edits the signed-in user's profile as a table of cells, each bound by property name to
 * one Form model. LoadPageAsync fetches the profile and the country list, swaps the stored locale
 * for the app's current language so the language picker starts on it, and binds the table to the
 * model. It uses TableView without a null check, so SetupControls must have built it first. Edits
 * flow into Model through the bindings. Save, run from the toolbar button, normalises the locale
 * and posts the whole model; when the language really changed, it also switches the app language,
 * re-runs the background login and reopens the home page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize.Error;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Lookups;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.Profile;
using Member.Base.Api.Models.Profile.Update;
using Member.Base.Cells;
using Member.Base.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using TableView = App.Platform.Forms.Controls.TableView;
using EntryCell = Member.Base.Cells.EntryCell;
using Member.Base.Services.SettingsService;
using App.Platform.Api.Fields;
using App.Platform.Providers;

namespace Member.Base.Pages.Settings
{
	[Provides(typeof(SettingsProfilePage))]
	public class SettingsProfilePage : AsyncContentPageWithIntent<EmptyIntent>
	{
		/// <summary>
		/// Locale as returned by the server. It is kept because Model.Locale is overwritten with
		/// the app language at load, and Save puts it back when the user did not pick another
		/// language.
		/// </summary>
		private string _realLocaleCode;
		public static bool IsAvailable { get; set; } = true;

		public Form Model { get; set; }

		public List<Country> CountriesList { get; set; }

		protected TableView TableView { get; set; }

		protected SelectOptionCell<Country> CountryCell { get; set; }

		protected override async Task LoadPageAsync()
		{
			var response = await new ProfileController().ShowAsync();
			Model = response.User;
			_realLocaleCode = Model.Locale;
			// The picker shows the language the app is running in, not the stored one: a stored
			// "en-gb" while the app runs in "de" shows "de" as selected.
			Model.Locale = Localization.CurrentLanguageCode;

			var countriesResponse = await new CountriesController().IndexAsync();
			CountriesList = countriesResponse.Countries;

			// The country options are filled here because the cell is built without a list. The
			// check lets loading finish even if the cell was never built.
			if (CountryCell != null)
				CountryCell.OptionList = CountriesList;

			TableView.BindingContext = Model;
		}

		protected override void SetupControls()
		{
			Title = Localization.SettingsProfilePage.Title;

			var nameCell = new NameAndAvatarCell { Placeholder = Localization.SettingsProfilePage.NamePlaceholder };
			nameCell.View.StyleId = "Name And Avatar Cell";
			// Binding paths are relative to the binding context, which is Model once loading has
			// run; "Image.Url" reads a nested property.
			nameCell.NameEntry.SetBinding(Entry.TextProperty, "Name");
			nameCell.SetBinding(NameAndAvatarCell.ImageProperty, "Image.Url");

			var titleCell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.TitleLabel,
				Placeholder = Localization.SettingsProfilePage.TitlePlaceholder
			};
			titleCell.View.StyleId = "Title Cell";
			titleCell.ValueEntry.SetBinding(Entry.TextProperty, "Title");

			// Sex is a nullable bool: true for male, false for female and null for not declared,
			// so the third option stores null. TitlePropertyName and ValuePropertyName name the
			// option properties the cell shows and writes into the bound field.
			var genderCell = new SelectOptionCell<object>(Navigation)
			{
				Label = Localization.SettingsProfilePage.SexLabel,
				OptionList = new List<SelectOptionCell<object>.GenericOption<bool?>>
						{
							new SelectOptionCell<object>.GenericOption<bool?>
							{
								Title = Localization.SettingsProfilePage.Male,
								Value = true,
							},
							new SelectOptionCell<object>.GenericOption<bool?>
							{
								Title = Localization.SettingsProfilePage.Female,
								Value = false,
							},
							new SelectOptionCell<object>.GenericOption<bool?>
							{
								Title = Localization.SettingsProfilePage.NotDeclared,
								Value = null,
							},
						},
				TitlePropertyName = "Title",
				ValuePropertyName = "Value",
			};
			genderCell.View.StyleId = "Gender Cell";
			genderCell.SetBinding(SelectOptionCell<object>.SelectedOptionProperty, "Sex");

			var dateOfBirthCell = new DatePickerCell
			{
				Label = Localization.SettingsProfilePage.DateOfBirthLabel,
				DateFormat = "dd MMMM yyyy"
			};
			dateOfBirthCell.View.StyleId = "Date Of Birth Cell";
			dateOfBirthCell.SetBinding(DatePickerCell.DateProperty, "Dob");

			var mobileNoCell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.MobileNumberLabel,
				Placeholder = Localization.SettingsProfilePage.MobileNumberPlaceholder
			};
			mobileNoCell.View.StyleId = "Mobile No Cell";
			mobileNoCell.ValueEntry.SetBinding(Entry.TextProperty, "MobileNo");

			var phoneNoCell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.PhoneNumberLabel,
				Placeholder = Localization.SettingsProfilePage.PhoneNumberPlaceholder
			};
			phoneNoCell.View.StyleId = "Phone No Cell";
			phoneNoCell.ValueEntry.SetBinding(Entry.TextProperty, "PhoneNo");

			var workNoCell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.WorkNumberLabel,
				Placeholder = Localization.SettingsProfilePage.WorkNumberPlaceholder
			};
			workNoCell.View.StyleId = "Work No Cell";
			workNoCell.ValueEntry.SetBinding(Entry.TextProperty, "WorkNo");

			var address1Cell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.Address1Label,
				Placeholder = Localization.SettingsProfilePage.Address1Placeholder
			};
			address1Cell.View.StyleId = "Address 1 Cell";
			address1Cell.ValueEntry.SetBinding(Entry.TextProperty, "Address1");

			var address2Cell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.Address2Label,
				Placeholder = Localization.SettingsProfilePage.Address2Placeholder
			};
			address2Cell.View.StyleId = "Address 2 Cell";
			address2Cell.ValueEntry.SetBinding(Entry.TextProperty, "Address2");

			var address3Cell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.Address3Label,
				Placeholder = Localization.SettingsProfilePage.Address3Placeholder
			};
			address3Cell.View.StyleId = "Address 3 Cell";
			address3Cell.ValueEntry.SetBinding(Entry.TextProperty, "Address3");

			var townCell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.TownLabel,
				Placeholder = Localization.SettingsProfilePage.TownPlaceholder
			};
			townCell.View.StyleId = "Town Cell";
			townCell.ValueEntry.SetBinding(Entry.TextProperty, "Town");

			var postCodeCell = new EntryCell
			{
				Label = Localization.SettingsProfilePage.PostcodeLabel,
				Placeholder = Localization.SettingsProfilePage.PostcodePlaceholder
			};
			postCodeCell.View.StyleId = "Postcode Cell";
			postCodeCell.ValueEntry.SetBinding(Entry.TextProperty, "Postcode");

			// Its options stay empty until LoadPageAsync sets them. The chosen country's Id is
			// what goes into CountryId.
			CountryCell = new SelectOptionCell<Country>(Navigation, Localization.SettingsProfilePage.CountryLabel, country => country.Name)
			{
				Label = Localization.SettingsProfilePage.CountryLabel,
				TitlePropertyName = "Name",
				ValuePropertyName = "Id",
			};
			CountryCell.View.StyleId = "Country Cell";
			CountryCell.SetBinding(SelectOptionCell<Country>.SelectedOptionProperty, "CountryId");

			var localization = Resolver.Resolve<Member.Base.Localization>();

			// Options come from the supported languages; each shows its Name and stores its Code
			// in Locale.
			var languageCell = new SelectOptionCell<object>(Navigation)
			{
				Label = Localization.SettingsProfilePage.LanguageLabel,
				OptionList = new List<SelectOptionCell<object>.GenericOption<string>>(
					localization.SupportedLanguages.Select(l => new SelectOptionCell<object>.GenericOption<string>
					{
						Title = l.Name,
						Value = l.Code,
					})),
				TitlePropertyName = "Title",
				ValuePropertyName = "Value",
			};
			languageCell.View.StyleId = "Language Cell";
			languageCell.SetBinding(SelectOptionCell<object>.SelectedOptionProperty, "Locale");

		TableView = new TableView
			{
				Root = new TableRoot
				{
					new TableSection
					{
						nameCell,
						titleCell,
						genderCell,
						dateOfBirthCell,
						mobileNoCell,
						phoneNoCell,
						workNoCell,
						address1Cell,
						address2Cell,
						address3Cell,
						townCell,
						postCodeCell,
						CountryCell,
						languageCell,
					}
				}
			};
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();

			Content = new StackLayout
			{
				Children =
				{
					TableView
				}
			};
		}

		protected override void SetupToolbar()
		{
		    // Save is async void, so the command does not wait for it, and any error is handled
		    // inside Save.
		    ToolbarElements.Add(new Button
		    {
		        StyleClass = new List<string> {"ToolbarLayoutButtonToolbarRectangleButton"},
				ClassId = "ToolbarRectangleButton",
                Command = new Command(Save),
                Text = Localization.SettingsProfilePage.SaveButtonText
		    });
		}

	    public async void Save()
	    {
	        try
	        {
	            // This is an exact, case-sensitive comparison against the language the picker
	            // started on, so choosing any other entry counts as a change.
	            var localeChanged = Localization.CurrentLanguageCode != Model.Locale;
	            if (!localeChanged)
	            {
	                // With no change, the server's own locale is sent back, so saving other fields
	                // does not replace it with the app language.
	                Model.Locale = _realLocaleCode;
	            }

	            // The locale is lower-cased, and the region of a two-part code is then
	            // upper-cased: "EN-gb" becomes "en-GB", "fr" stays "fr", and a three-part
	            // "zh-hant-tw" stays lower case. A null locale passes through as null.
	            Model.Locale = Model.Locale?.ToLower();
	            var split = Model.Locale?.Split('-');

	            if (split != null && split.Length == 2)
	            {
	                Model.Locale = split[0] + "-" + split[1].ToUpper();
	            }

	            var req = new Request
	            {
	                User = Model
	            };

	            var response = await new ProfileController().UpdateAsync(req);

	            // Only the first error is shown.
	            if (response?.User?.Errors?.Count > 0)
	            {
	                var error = response.User.Errors[0];
	                var errorMessage = Localization.SettingsEditBillingAddressPage.UnknownError;

	                try
	                {
	                    // The message is looked up by field and then by error type. Any failure of
	                    // the lookup, such as a missing key, leaves the generic unknown-error
	                    // text.
	                    errorMessage = Localization.SettingsProfilePage.Errors[error.On][error.Type];
	                }
	                catch
	                {
	                }

	                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, errorMessage, Localization.SettingsEditBillingAddressPage.Ok);
	                return;
	            }

				var app = Resolver.Resolve<global::App.Platform.Forms.Application>() as Application;
				var settingsService = Resolver.Resolve<UserConfigService>();
	            Task proceedLoginTask = null;
				// A refresh happens only when the user picked a language that also differs from
				// the current one ignoring case, e.g. current "en-GB" and picked "de-DE".
				var needRefresh = localeChanged && Localization.CurrentLanguageCode?.ToUpper() != Model.Locale?.ToUpper();

				if (needRefresh)
				{
					// The login starts before the success alert, so it runs while the alert is
					// open. It is awaited afterwards, before the home page is shown in the new
					// language.
					Localization.CurrentLanguageCode = Model.Locale;
					proceedLoginTask = settingsService.ProceedBackgroundLogin(false);
				}
				
	            await DisplayAlert(Localization.SettingsEditBillingAddressPage.Success, Localization.SettingsProfilePage.SuccessMessage, Localization.SettingsEditBillingAddressPage.Ok);

				if (needRefresh)
				{
					await proceedLoginTask;
					await app.ShowHomePage();
				}
			}
	        catch (Exception error)
	        {
		        // Every failure, including those in the network calls, ends here and is only
		        // logged; the user sees no alert.
		        Resolver.Resolve<ILoggingServiceProvider>().Error(error.Message ?? "", error);
	        }
	    }
	}
}
