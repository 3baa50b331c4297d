/*
 * A bottom toolbar whose left button opens a submenu listing every tag in runtime settings, with
 * the current tag marked by a selected style class. Picking a tag sets Tags.Current, updates the
 * title label and raises OnTagChanged.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using static Member.Base.Views.Submenu;
using App.Platform.Ioc;
using App.Platform.Utils;
using static Member.Base.Api.Tags;
using Member.Base.Commands;
using Member.Base.Pages.Schedule;
using Member.Base.Services;
using Member.Base.Pages.Home;
using Member.Base.Pages.ServicePackage;

namespace Member.Base.Views.BottomToolbars
{
    public class TagsBottomToolbar : BottomToolbar
    {
        public Action OnTagChanged;

        public TagsBottomToolbar()
        {
            LeftButton.Command = new Command(ShowBottomMenu);
            LeftButton.IsVisible = true;
            
            // The title is null when Tags or its current tag is null.
            TitleLabel.Text = Resolver.Resolve<IRuntimeSettingsService>().Tags?.Current?.Name;
        }

        protected async void ShowBottomMenu()
        {
            var menuItems = Resolver.Resolve<IRuntimeSettingsService>().Tags.All
                .Select(tag => 
                    new SubmenuItem {
                        Title = tag.Name,
                        StyleClass = tag.Name == Resolver.Resolve<IRuntimeSettingsService>().Tags.Current?.Name ? "SubmenuItemButtonSelected" : "SubmenuItemButton",
                        Command = new Command(() => TagChanged(tag))
                    })
                .ToList();

            var modal = new Submenu
            {
                Entries = menuItems
            };
            await modal.ShowAsync();
        }

        protected void TagChanged(CombinedTag tag)
        {
            Resolver.Resolve<IRuntimeSettingsService>().Tags.Current = tag;
            // The label is read back from runtime settings after the assignment, so it shows what
            // Tags.Current now holds.
            TitleLabel.Text = Resolver.Resolve<IRuntimeSettingsService>().Tags.Current.Name;
            OnTagChanged?.Invoke();
        }
    }
}
