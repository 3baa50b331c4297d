/*
 * Extends the linked-clients bottom toolbar with a left button that opens a submenu of service
 * categories for one app section. The categories are read at construction from the app settings
 * section whose Section matches. Choosing one writes it to ServiceCategories.Current in runtime
 * settings and then invokes OnServiceCategoryChanged. For Timetable and Products, the menu also
 * gets an extra entry that navigates to the my-schedule page or the client service packages page.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using static Member.Base.Views.Submenu;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Commands;
using ServiceCategory = Member.Base.Api.Models.Serialize.ServiceCategory;
using MobileApplicationSection = Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Services;
using Member.Base.Pages.Home;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.ServicePackage;

namespace Member.Base.Views.BottomToolbars
{
    public class ServiceCategoryAndLinkedClientsBottomToolbar : LinkedClientsBottomToolbar
    {
        protected List<ServiceCategory.Index> serviceCategories;

        protected MobileApplicationSection.Section section;

        public Action OnServiceCategoryChanged;

        public ServiceCategoryAndLinkedClientsBottomToolbar(MobileApplicationSection.Section section) : base()
        {
            this.section = section;
            // Null when AppSettings has no sections or none matches. The list is captured once, so
            // later changes to AppSettings do not reach this toolbar.
            serviceCategories = Resolver
                .Resolve<IRuntimeSettingsService>().AppSettings.Sections?
                .FirstOrDefault(x => x.Section == section)?.ServiceCategories;

            LeftButton.Command = new Command(ShowServiceCategoriesPopup);
            // The lifted comparison null > 1 is false, so the button shows only for two or more
            // categories and stays hidden for null, zero or one.
            LeftButton.IsVisible = serviceCategories?.Count > 1;
            LeftButton.StyleId = "Service Category BottomToolbar Button";
        }

        protected async void ShowServiceCategoriesPopup()
        {
            // Runs only from the visible button, so serviceCategories is non-null with at least
            // two entries here.
            var menuItems = serviceCategories
                .Select(x =>
                    new SubmenuItem
                    {
                        Title = x.NameInMemberApp,
                        Command = new Command(() => ServiceCategoryChanged(x))
                    })
                .ToList();

            if (section == MobileApplicationSection.Section.Timetable)
            {
                menuItems.Add(
                    new SubmenuItem
                    {
                        Title = Resolver.Resolve<Localization>().SchedulePage.MyScheduleTitle,
                        Command = new DetailNavigationCommand<MySchedulePage>()
                    }
                );
            }

            if (section == MobileApplicationSection.Section.Products)
            {
                menuItems.Add(
                    new SubmenuItem
                    {
                        Title = Resolver.Resolve<Localization>().ClientServicePackagesPage.Title,
                        Command = new DetailNavigationCommand<ClientServicePackagesPage>()
                    }
                );
            }

            var modal = new Submenu
            {
                Title = "",
                Entries = menuItems
            };
            // Awaits the submenu's ShowAsync before the handler returns.
            await modal.ShowAsync();
        }

        /// <summary>
        /// Runtime settings are updated before the event is raised, so handlers of
        /// OnServiceCategoryChanged already see the new current category.
        /// </summary>
        protected void ServiceCategoryChanged(ServiceCategory.Index serviceCategory)
        {
            Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = serviceCategory;
            if (OnServiceCategoryChanged != null)
            {
                OnServiceCategoryChanged();
            }
        }
    }
}
