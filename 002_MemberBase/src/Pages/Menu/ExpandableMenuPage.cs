using System.Linq;
using System.Windows.Input;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Expandable;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Pages.Home;
using Member.Base.Pages.Services;
using Member.Base.Pages.Trainers;
using Member.Base.Services;
using Xamarin.Forms;

namespace Member.Base.Pages.Menu
{
    /// <summary>
    /// Menu whose entries with several choices open in place under their title instead of in an
    /// overlay. With ShowSocialLayout, links to the club's social pages follow the entries.
    /// </summary>
    public class ExpandableMenuPage : ModernMenuPage
    {
        protected virtual bool ShowSocialLayout => UIConfig.IsSocialsOnMenuLayout;

        protected StackLayout SocialLayout { get; set; }

        /// <summary>
        /// Builders that have nothing to offer return null, and their entry is left out.
        /// </summary>
        protected override void SetupMenuItems()
        {
            var items = new Item[]
            {
                new PageItem<HomePage> { Title = Localization.HomePage.Title },
                SetupBookingItem(),
                PageItemWithServiceCategories<ServicesPage>(Section.Classes, Localization.ServicesPage.Title),
                PageItemWithServiceCategories<TrainersPage>(Section.Trainers, Localization.TrainersPage.Title),
                SetupProductItem(),
                SetupMyDevelopmentItem(),
                SetupShoptem(),
            };

            ItemsList.AddRange(items.Where(x => x != null));
        }

        /// <summary>
        /// Replaces the bound item views of the base with expandable ones.
        /// </summary>
        protected override void SetupControls()
        {
            base.SetupControls();

            BindableLayout.SetItemsSource(MainList, null);
            foreach (var item in ItemsList)
            {
                MainList.Children.Add(GetExpandableItemView(item));
            }

            if (ShowSocialLayout)
            {
                SocialLayout = GetSocialLayout();
            }
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // Right under the entries, above the version and the buttons.
            if (SocialLayout != null)
            {
                var mainLayout = (StackLayout)Content;
                mainLayout.Children.Insert(mainLayout.Children.IndexOf(MainList) + 1, SocialLayout);
            }
        }

        /// <summary>
        /// An entry with choices expands to them on a tap; any other entry runs its command.
        /// </summary>
        protected virtual View GetExpandableItemView(Item item)
        {
            if (!(item is SubmenuItem submenuItem) || submenuItem.Entries.Count == 0)
            {
                return GetTitleView(item.Title, item.Command, "ItemTitle");
            }

            return new ExpandableView
            {
                StyleClass = new[] { "ItemContainer" },
                PrimaryView = GetTitleView(item.Title, null, "ItemTitle"),
                SecondaryViewTemplate = new DataTemplate(() =>
                {
                    var entriesLayout = new StackLayout { StyleClass = new[] { "SubmenuEntries" } };
                    foreach (var entry in submenuItem.Entries)
                    {
                        entriesLayout.Children.Add(GetTitleView(entry.Title, entry.Command, "SubmenuEntryTitle"));
                    }
                    return entriesLayout;
                })
            };
        }

        /// <summary>
        /// One link per social page the club has set up; null when it has none.
        /// </summary>
        protected virtual StackLayout GetSocialLayout()
        {
            var settings = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings;
            var links = new[]
            {
                ("Facebook", settings?.FacebookUrl),
                ("Twitter", settings?.TwitterUrl),
                ("Instagram", settings?.InstagramUrl),
            }.Where(x => !string.IsNullOrEmpty(x.Item2)).ToList();

            if (links.Count == 0)
            {
                return null;
            }

            var layout = new StackLayout { ClassId = "Socials", Orientation = StackOrientation.Horizontal };
            foreach (var (title, url) in links)
            {
                var item = new ExternalBrowserMenuItem(url) { Title = title };
                layout.Children.Add(GetTitleView(item.Title, item.Command, "SocialTitle"));
            }

            return layout;
        }

        private TitleLabelStack GetTitleView(string title, ICommand command, string styleClass)
        {
            var label = new ExtendedLabel { Text = title, StyleClass = new[] { styleClass } };
            // TitleLabelStack passes itself to the command; the menu's commands take no parameter.
            return new TitleLabelStack(label, command == null ? null : new Command(() => command.Execute(null)));
        }
    }
}
