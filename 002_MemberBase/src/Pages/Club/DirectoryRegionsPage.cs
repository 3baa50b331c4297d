/*
 * Lists directory regions in a searchable list. Tapping a region pushes DirectoryClubsPage with
 * that region as its intent. LoadPageAsync keeps a region only if it is not disabled, at least one
 * location in it has the directory enabled, and its name starts with the trimmed search text,
 * compared case-insensitively in the current culture. An empty search keeps every qualifying
 * region, because StartsWith("") is true.
 */
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Region;
using Member.Base.Commands;
using Member.Base.Cells;
using Member.Base.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Services;
using App.Platform.Extensions;

namespace Member.Base.Pages.Club
{
    [Provides(typeof(DirectoryRegionsPage))]
    public class DirectoryRegionsPage : AsyncStarredListViewPage<ArrowCell>
    {
        protected override void SetupLayout()
        {
            base.SetupLayout();

            Title = Localization.ClubDirectory.RegionsTitle;

            SearchBar.Placeholder = Localization.ClubDirectory.SearchRegions;
        }

        protected override void SetupControls()
        {
            // Set before the base call, so the binding list is in place when the base setup runs.
            ListCellBindings = new string[] {
                "Name"
            };

            base.SetupControls();
        }

        protected override Task OnItemTapped(object item)
        {
            // The `as` cast gives a null SelectedRegion if the tapped item is not a region index.
            new PushNavigationCommand<DirectoryClubsPage>(Navigation, lambda: (page) =>
            {
                page.SetIntent(new ClubDirectoryIntent
                {
                    SelectedRegion = item as Base.Api.Models.Serialize.Region.Index
                });
            }).Execute(null);

            // Navigation is started without being awaited, and an already-completed task is
            // returned at once.
            return Task.FromResult(true);
        }

        protected override void SetupListViewHeader()
        {
            ListView.Header = SearchBar;
        }

        protected override Task LoadPageAsync()
        {
            var runtimeSettingsService = Resolver.Resolve<IRuntimeSettingsService>();

            var locations = runtimeSettingsService.Locations.All;

            // A null Regions list gives a null ItemsSource. A null locations list makes `== true`
            // false, which filters out every region. Example: the search " nor " becomes "nor" and
            // matches "Northern".
            ItemsSource = runtimeSettingsService.Locations.Regions?
                                                          .Where(r => !r.Disabled &&
                                                                      locations?.Any(
                                                                                    l => l.RegionId == r.Id && l.DirectoryIsEnabled == true
                                                                                ) == true &&
                                                                      r.Name.StartsWith(SearchBar.Text?.Trim() ?? string.Empty, StringComparison.CurrentCultureIgnoreCase));

            return Task.FromResult(true);
        }
    }
}
