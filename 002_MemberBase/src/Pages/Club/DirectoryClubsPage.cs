/*
 * Lists the clubs of the intent's region that are enabled in the directory and whose names start
 * with the search text, sorted by name. The search bar is the list header, and the intent sets the
 * title. Each load filters the runtime settings' location list in memory.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Cells;
using Member.Base.Services;

namespace Member.Base.Pages.Club
{
    /// <summary>
    /// The clubs of the intent's region that are listed in the directory, matched by name against
    /// the search text.
    /// </summary>
    [Provides(typeof(DirectoryClubsPage))]
    public class DirectoryClubsPage : AsyncBaseListViewPageWithIntent<ClubDirectoryIntent, ArrowCell>
    {
        protected override void SetupControls()
        {
            // The cells show only the club's name.
            ListCellBindings = new[] { "Name" };

            base.SetupControls();

            SearchBar.Placeholder = Localization.LocationsPage.SearchPlaceholder;
        }

        protected override void SetupListViewHeader()
        {
            ListView.Header = SearchBar;
        }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();

            Title = Intent?.SelectedRegion?.Name;
        }

        protected override Task LoadPageAsync()
        {
            // The search is trimmed and case-insensitive, so "ba " matches both "Bay Club" and
            // "BAKER". An empty search keeps every club of the region.
            var search = SearchBar.Text?.Trim() ?? string.Empty;

            // If no location list is loaded, ItemsSource becomes null.
            ItemsSource = Resolver.Resolve<IRuntimeSettingsService>().Locations.All?
                .Where(l => l.DirectoryIsEnabled && l.RegionId == Intent?.SelectedRegion?.Id &&
                            l.Name.StartsWith(search, StringComparison.CurrentCultureIgnoreCase))
                .OrderBy(l => l.Name)
                .ToList();

            return Task.CompletedTask;
        }
    }
}
