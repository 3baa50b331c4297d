/*
 * Keeps the club locations, the enabled regions and the selected location. LoadSavedData fills All
 * from the local repository and picks Current. Initialize fetches the visible locations filtered
 * by DefaultTagIds, plus the enabled regions, from the server and stores the locations locally. It
 * does not recompute Current, so UpdateCurrentLocation is called separately. NullLocation is a
 * fixed entry with Id -1 whose labels Initialize replaces with localized text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using Brasalia.Core.Api.Models.Serialize.Location;
using Member.Base.Api.Controllers.Clubs;
using Member.Base.Api.Models.Locations.Index;
using Member.Base.Services;

namespace Member.Base.Api
{
    public class Locations
    {
        public Index Current { get; set; }
        public List<Index> All { get; private set; }
        public Index NullLocation { get; }
        public List<Models.Serialize.Region.Index> Regions { get; private set; }

        /// <summary>
        /// Null when Regions is not loaded, no location is current, or the current location's
        /// RegionId matches no region.
        /// </summary>
        public Models.Serialize.Region.Index CurrentRegion =>
            Regions?.FirstOrDefault(x => x.Id == Current?.RegionId);

        public long[] DefaultTagIds { get; set; }

        public Locations()
        {
            NullLocation = new Index
            {
                Name = "All Clubs",
                ShortCode = "All",
                Id = -1,
            };
        }

        public void LoadSavedData()
        {
            All = Resolver.Resolve<IRepository>()
                .GetAll<Index>(recurcive: true);

            UpdateCurrentLocation();
        }

        public async Task Initialize()
        {
            NullLocation.Name = Resolver.Resolve<Localization>().SchedulePage.AllLocations;
            NullLocation.ShortCode = Resolver.Resolve<Localization>().SchedulePage.AllButton;
            var request = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Hidden = false,
                    TagIds = DefaultTagIds
                },
                UnifiedSorting = new Request.UnifiedSortingHash
                {
                    Name = true
                }
            };
            var response = await new LocationsController().IndexAsync(request);
            if (response?.Locations != null)
            {
                // Locations that have a ParentId are dropped and the rest are ordered by name. On
                // a null response or a null list, All keeps whatever LoadSavedData loaded.
                All = response
                    .Locations
                    .Where(x => !x.ParentId.HasValue)
                    .OrderBy(x => x.Name)
                    .ToList();
            }

            var regionResponse = await new RegionsController().IndexAsync(new Models.Regions.Index.Request
            {
                UnifiedFilters = new Models.Regions.Index.Request.UnifiedFiltersHash
                {
                    Disabled = false,
                }
            });

            // Regions becomes null when the server returned no region list.
            Regions = regionResponse
                .Regions?
                .OrderBy(x => x.Name)
                .ToList();

            // All becomes an empty list when no locations were saved or returned.
            // Regions are cleared when no location belongs to any region.
            if (All == null)
            {
                All = new List<Index>();
            }

            // Enumerable.All returns true on an empty list, so having no locations also clears the
            // regions.
            if (All.All(x => !x.RegionId.HasValue))
            {
                Regions?.Clear();
            }

            Resolver.Resolve<IRepository>().SaveAll(All, true);
        }

        public void UpdateCurrentLocation()
        {
            // Both ids are null when there is no profile or no user, and a null id matches no
            // location.
            var defaultId = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUserProfile?.DefaultLocationId;
            var homeId = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUser?.HomeLocationId;

            // Fallback order: the profile's default location, then the user's home location, then
            // the first location that is not hidden. For example, if default id 7 is missing from
            // All and home id 3 is present, location 3 is chosen. The result is null if All is
            // null or every location is hidden.
            Current = All?.FirstOrDefault(x =>
                          x.Id == defaultId) ??
                      All?.FirstOrDefault(x =>
                          x.Id == homeId) ??
                      All?.FirstOrDefault(x =>
                          !x.Hidden);
        }

        /// <summary>
        /// Queries the server for the locations tied to the given client's memberships. It changes
        /// neither All nor the repository, and it returns an empty list when the response carries
        /// no locations.
        /// </summary>
        public async Task<List<Index>> GetMembershipsLocations(long id)
        {
            var request = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    MembershipsClientId = id
                }
            };
            var response = await new LocationsController().IndexAsync(request);
            return response.Locations ?? new List<Index>();
        }
    }
}
