/*
 * Builds the bottom tab bar from the app settings held by IRuntimeSettingsService. Only custom
 * buttons of the Navigation kind are used, ordered by Position, and each one is mapped to a page
 * type through its Section and AreaSection. Each tab's command navigates to that page. When the
 * page is shown, the callback records the tapped tab's index, writes the button's service category
 * into runtime settings, and passes a Club.Lookup intent to pages that accept one. Runtime
 * settings are read once when the tabs are built and again on every tap.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform.Models;
using App.Platform.Ioc;
using App.Platform.Forms.Pages;
using App.Platform.Services.Navigation;
using Member.Base.Commands;
using MobileApplicationSection = Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Section = Member.Base.Api.Models.Serialize.MobileApplicationSection.Section;
using AreaSection = Member.Base.Api.Models.Serialize.MobileApplicationSection.AreaSection;
using Member.Base.Pages.Trainers;
using Member.Base.Pages.Stopwatch;
using Member.Base.Pages.Workouts;
using Member.Base.Pages.Announcement;
using Member.Base.Pages.Home;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.Services;
using Member.Base.Pages.ServicePackage;

namespace Member.Base.Services
{
    public class NavigationService : App.Platform.Services.Navigation.NavigationService
    {
        /// <summary>
        /// Does no work at startup; the tabs are built separately in InitializeBottomTabs.
        /// </summary>
        public async override Task InitializeAsync()
        {
        }

        public override void InitializeBottomTabs()
        {
            var bottomTabsData = Resolver.Resolve<IRuntimeSettingsService>().AppSettings.CustomButtons?
                .Where(x => x.Button == MobileApplicationSection.Button.Navigation)
                .OrderBy(x => x.Position)
                .ToArray();

            // Returns early when the tab bar is disabled, when CustomButtons is null (the ?. chain
            // gives null), or when no navigation buttons exist. In that case Tabs is left with
            // whatever value it already had.
            if (!UIConfig.IsBottomTabBarEnabled || bottomTabsData == null || bottomTabsData.Length < 1)
            {
                return;
            }

            // Tabs gets one slot per filtered button in Position order. For example, buttons at
            // Positions 3 and 1 give Tabs[0] for Position 1 and Tabs[1] for Position 3.
            Tabs = new TabItemModel[bottomTabsData.Length];
            for (int i = 0; i < bottomTabsData.Length; i++)
            {
                var button = bottomTabsData[i];                
                // The page type is resolved once, when the tab is built. It is null for sections
                // that GetTabPage does not map.
                var tabPageType = GetTabPage(button.Section, button.AreaSection);

                var tab = new TabItemModel
                {
                    Title = button.Title,
                    Icon = button.ButtonIconUrl,
                    Command = new Command(obj =>
                    {
                        // The callback given to DetailNavigationCommand receives the page and does
                        // the tab bookkeeping.
                        new DetailNavigationCommand<App.Platform.Forms.Pages.ContentPage>(tabPageType, page =>
                        {
                            // Array.IndexOf compares by reference against the tab objects. A
                            // command parameter that is not one of these tabs gives -1.
                            CurrentTabIndex = Array.IndexOf(Tabs, obj);
                            
                            var runtimeSettings = Resolver.Resolve<IRuntimeSettingsService>();
                            // button is declared inside the loop, so each tab's closure captures
                            // its own button and its own ServiceCategory.
                            runtimeSettings.ServiceCategories.Current = button.ServiceCategory;
                            
                            if (page is IAsyncPage<Api.Models.Serialize.Club.Lookup> asyncPage)
                            {
                                var binderData = new Api.Models.Serialize.Club.Lookup
                                {
                                    Id = runtimeSettings.Session.CurrentClubSettings?.Id ?? -1,
                                    Title = button.Title
                                };

                                asyncPage.SetIntent(binderData);
                            }
                        }).ExecuteWithType(null);
                    })
                };

                Tabs[i] = tab;
            }
        }

        /// <summary>
        /// Returns null for any section not listed, and for MyDevelopment when areaSection is null
        /// or is not Stopwatch, Workouts or MediaFiles.
        /// </summary>
        private Type GetTabPage(MobileApplicationSection.Section section, MobileApplicationSection.AreaSection? areaSection)
        {
            Type tabPageType = null;
            switch (section)
            {
                case Section.Classes: tabPageType = typeof(ServicesPage); break;
                case Section.Products: tabPageType = typeof(ServicePackagesPage); break;
                case Section.Timetable: tabPageType = typeof(ClubSchedulePage); break;
                case Section.Trainers: tabPageType = typeof(TrainersPage); break;
                case Section.MyDevelopment:
                    if (areaSection != null)
                    {
                        switch (areaSection.Value)
                        {
                            case AreaSection.Stopwatch: tabPageType = typeof(StopwatchPage); break;
                            case AreaSection.Workouts: tabPageType = typeof(WorkoutCategoriesPage); break;
                            case AreaSection.MediaFiles: tabPageType = typeof(AnnouncementCategoriesPage); break;
                        }
                    }
                    break;
                case Section.Home: tabPageType = typeof(HomePage); break;
                case Section.MyBookings: tabPageType = typeof(MySchedulePage); break;
            }
            return tabPageType;
        }
    }
}
