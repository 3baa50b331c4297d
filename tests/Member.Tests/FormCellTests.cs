/*
 * Drives the profile form cells with a small local profile class as their binding context. An
 * option cell finds the option whose value property matches the bound value and shows its title,
 * and a pick from the pushed list writes that option's value back through the binding. A nullable
 * value can pick an option whose value is null. The escape title label turns spaces into line
 * breaks while a static switch is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Member.Base.Cells;
using Member.Base.Views;
using Xamarin.Forms;
using Xunit;
using Country = App.Platform.Api.Fields.Country;
using EntryCell = Member.Base.Cells.EntryCell;

namespace Member.Tests
{
    /// <summary>
    /// The cells of the profile forms and titles: what they show of the member's fields and what a
    /// pick writes back.
    /// </summary>
    [Collection("App")]
    public class FormCellTests
    {
        /// <summary>
        /// Has no change notification, so the cells read its values when the binding context is
        /// set.
        /// </summary>
        private class Profile
        {
            public string Town { get; set; }

            public long? CountryId { get; set; }

            public bool? Sex { get; set; }
        }

        [Fact]
        public void AnOptionCellShowsTheTitleOfTheChosenValueAndAPickWritesItsValueBack()
        {
            ViewSupport.Start(DateTime.Now);
            var root = new ContentPage();
            var navigation = new NavigationPage(root).Navigation;
            var profile = new Profile { CountryId = 2, Town = "Leeds" };

            // The third argument gives the title shown for an option, and ValuePropertyName names
            // the option property compared with the bound value, so CountryId 2 selects the option
            // with Id 2.
            var countryCell = new SelectOptionCell<Country>(navigation, "Country", country => country.Name)
            {
                ValuePropertyName = "Id",
                OptionList = new List<Country> { new Country { Id = 1, Name = "France" }, new Country { Id = 2, Name = "Spain" } }
            };
            countryCell.SetBinding(SelectOptionCell<Country>.SelectedOptionProperty, nameof(Profile.CountryId));
            var townCell = new EntryCell { Label = "Town" };
            townCell.ValueEntry.SetBinding(Entry.TextProperty, nameof(Profile.Town));
            // The context is set after both bindings, so each cell reads the profile straight
            // away.
            countryCell.BindingContext = townCell.BindingContext = profile;

            // CountryId 2 matches the second option, so its name is shown.
            Assert.Equal("Spain", countryCell.ValueLabel.Text);
            Assert.Equal("Leeds", townCell.ValueEntry.Text);

            // Tapping the cell pushes a page whose content is a list of the options, in the order
            // they were given.
            countryCell.View.Tap();
            var list = (ListView)((ContentPage)navigation.NavigationStack.Last()).Content;
            Assert.Equal(new[] { "France", "Spain" }, list.ItemsSource.Cast<Country>().Select(c => c.Name));
            ((IListViewController)list).NotifyRowTapped(0, null);

            // Tapping row 0 writes that option's Id, 1, back to the profile, updates the label and
            // pops the list page, leaving the root on top.
            Assert.Equal(1, profile.CountryId);
            Assert.Equal("France", countryCell.ValueLabel.Text);
            Assert.Same(root, navigation.NavigationStack.Last());
        }

        [Fact]
        public void NotDeclaredIsAChoiceOfItsOwnForANullableValue()
        {
            ViewSupport.Start(DateTime.Now);
            var profile = new Profile { Sex = true };
            // With object as the type argument, the options are generic option records, and
            // TitlePropertyName and ValuePropertyName point the cell at their Title and Value
            // properties.
            var cell = new SelectOptionCell<object>(new NavigationPage(new ContentPage()).Navigation)
            {
                OptionList = new List<SelectOptionCell<object>.GenericOption<bool?>>
                {
                    new SelectOptionCell<object>.GenericOption<bool?> { Title = "Male", Value = true },
                    new SelectOptionCell<object>.GenericOption<bool?> { Title = "Not declared", Value = null }
                },
                TitlePropertyName = "Title",
                ValuePropertyName = "Value"
            };
            cell.SetBinding(SelectOptionCell<object>.SelectedOptionProperty, nameof(Profile.Sex));
            cell.BindingContext = profile;
            // Sex true matches the first option's Value, so its title is shown.
            Assert.Equal("Male", cell.ValueLabel.Text);

            // Selecting null writes null back to the profile and matches the option whose Value is
            // null, so that option's title is shown.
            cell.SelectedOption = null;
            Assert.Null(profile.Sex);
            Assert.Equal("Not declared", cell.ValueLabel.Text);
        }

        [Fact]
        public void AnEscapeTitleBreaksAtEachSpaceUnlessTheAppTurnsThatOff()
        {
            ViewSupport.Start(DateTime.Now);
            // The switch is static, so the finally block restores it to true for the other tests
            // in the collection.
            try
            {
                EscapeTitleLabel.ForceLineBreakOnSpace = true;
                // With the switch on, every space in the text becomes a newline.
                Assert.Equal("HIIT\nAND\nCORE", new EscapeTitleLabel { Text = "HIIT AND CORE" }.Text);

                EscapeTitleLabel.ForceLineBreakOnSpace = false;
                Assert.Equal("HIIT AND CORE", new EscapeTitleLabel { Text = "HIIT AND CORE" }.Text);
            }
            finally
            {
                EscapeTitleLabel.ForceLineBreakOnSpace = true;
            }
        }
    }
}
