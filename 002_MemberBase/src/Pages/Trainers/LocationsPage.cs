/*
 * Lists the runtime settings' locations, filtered by the search bar text and, whenever a bottom
 * toolbar was built, by one region, and stores the tapped location as current before going back.
 * SetupLayout picks the region control: a regions toolbar when the progressive bottom bar is
 * configured, otherwise a toolbar whose command opens a hidden Picker. Both region handlers store
 * the chosen name in _selectedRegionName and then either clear the search text or call SetIntent
 * again. LoadPageAsync reads that field, falling back to the current region's name.
 */
using System;
using System.Linq;
using Member.Base.Cells;
using Member.Base.Services;
using Member.Base.Views.BottomToolbars;
using App.Platform.Ioc;
using System.Threading.Tasks;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;
using Member.Base.Api.Models.Serialize.Region;
using Xamarin.Forms;

namespace Member.Base.Pages.Trainers
{
    [Provides(typeof(LocationsPage))]
    public class LocationsPage : AsyncBaseListViewPage<LocationCell>
    {
        /// <summary>
        /// Null until the user picks a region, so the current region is used at first.
        /// </summary>
        private string _selectedRegionName;

        protected override Task LoadPageAsync()
        {
            var searchText = (SearchBar.Text ?? "").ToLower();
            Api.Locations locations = Resolver.Resolve<IRuntimeSettingsService>().Locations;

            var sites = locations.All;
            // BottomToolbar stays unset when there is no current region, and then every location
            // is listed.
            if (BottomToolbar != null)
            {
                var regionId = locations.Regions.FirstOrDefault(x => x.Name == (_selectedRegionName ?? locations.CurrentRegion.Name))?.Id;
                sites = sites.Where(l => l.RegionId == regionId).ToList();
            }
            
            // The match is a lower-cased substring test, so an empty search keeps every site, and
            // "nor" matches "North Gate".
            ItemsSource = sites.Where(x => x.Name.ToLower().Contains(searchText)).ToList();
            return Task.FromResult(true);
        }
        
        protected override async Task OnItemTapped(object item)
        {
            // The "as" cast leaves Current null for an item that is not a Location.
            Resolver.Resolve<IRuntimeSettingsService>().Locations.Current = item as Location;
            await Navigation.PopAsync();
        }

        protected override void SetupListViewHeader() => ListView.Header = SearchBar;

        protected override void SetupLayout()
        {
            var locations = Resolver.Resolve<IRuntimeSettingsService>().Locations;
            // Without a current region no toolbar is built, which also switches off region
            // filtering in LoadPageAsync.
            if (locations.CurrentRegion == null)
            {
                base.SetupLayout();
                return;
            }

            if (UIConfig.IsProgressiveBottomBar)
            {
                BottomToolbar = new RollersBottomToolbar().WithRegions(region =>
                    {
                        _selectedRegionName = region?.Name;
                        if (!string.IsNullOrEmpty(SearchBar.Text))
                            SearchBar.Text = string.Empty;
                        else
                            SetIntent(Intent);
                    }).Build();

                BottomToolbar.TranslationY = 1;

                base.SetupLayout();
                return;
            }
            
            // The picker stays invisible and is opened through Focus from the toolbar command.
            Picker picker = new Picker
            {
                IsVisible = false,
                ItemsSource = locations.Regions.Select(r => r.Name).ToArray()
            };

            BottomToolbar = new Views.BottomToolbar(new Command(() =>
            {
                Device.BeginInvokeOnMainThread(() => picker.Focus());
            }), null);
            
            picker.SelectedIndexChanged += (sender, e) =>
            {
                // The chosen name is also shown as the toolbar title.
                _selectedRegionName = BottomToolbar.Title = locations.Regions[picker.SelectedIndex].Name;
                if (!string.IsNullOrEmpty(SearchBar.Text))
                    SearchBar.Text = string.Empty;
                else
                    SetIntent(Intent);
            };
            // Setting SelectedItem after the handler is attached lets the handler store the
            // current region's name and set the title.
            picker.SelectedItem = locations.CurrentRegion.Name;
            
            // The picker is appended only after base.SetupLayout, because it is added to Content,
            // which is expected to be a StackLayout.
            base.SetupLayout();
            
            (Content as StackLayout).Children.Add(picker);
        }

        public override void UpdateView()
        {
            base.UpdateView();
            Title = Localization.LocationsPage.Title;
            SearchBar.Placeholder = Localization.LocationsPage.SearchPlaceholder;
        }
    }
}
