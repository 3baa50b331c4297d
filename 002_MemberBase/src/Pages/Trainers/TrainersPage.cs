/*
 * Lists trainers in a collection view under a search bar. The list is filtered by the search text,
 * the current location and service category from runtime settings, and an optional tag.
 * LoadPageAsync sends the filters built by PrepareRequest and shows the trainers sorted by name.
 * When exactly one trainer comes back and redirects are on, it opens that trainer's page instead.
 * The bottom toolbar reloads the list on category, location or linked-client changes, and a tap
 * opens TrainerPage with the trainer's id.
 */
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.Tag;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Api.Models.Trainers.Index;
using Member.Base.Cells;
using Member.Base.Cells.CollectionCells;
using Member.Base.Commands;
using Member.Base.Pages.Services;
using Member.Base.Services;
using Member.Base.Views;
using Member.Base.Views.BottomToolbars;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform;
using App.Platform.Ioc;
using Ioc = App.Platform.Ioc;
using App.Platform.Api;

namespace Member.Base.Pages.Trainers
{
    [Ioc.Provides(typeof(TrainersPage))]
    public class TrainersPage : AsyncBaseListViewPage<CollectionTrainerCell>
    {
        private bool _isInited = false;
        /// <summary>
        /// Static, so switching it off affects every TrainersPage instance.
        /// </summary>
        public static bool ShouldRedirectIfSingle {get;set;} = true;
        public override bool UseCollectionView => true;
        public Api.Models.Serialize.Tag.Index Tag { get; set; }
        protected override void SetupControls()
        {
            base.SetupControls();

            // Reloading on a category change makes PrepareRequest pick up the new current service
            // category.
            BottomToolbar = new ServiceCategoryAndLinkedClientsBottomToolbar(Api.Models.Serialize.MobileApplicationSection.Section.Trainers){
                OnServiceCategoryChanged = () => Reload()
            };
            ToolbarLocationsButton = GetToolbarLocationsButton(false);
        }

        public override void UpdateView()
        {
            // The title follows the current service category's member-app name, falling back to
            // the localized title when no category is current.
            Title = Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.NameInMemberApp ?? Localization.TrainersPage.Title;
            SearchBar.Placeholder = Localization.TrainersPage.SearchPlaceholder;
            base.UpdateView();
        }

        protected override void SetupLayout()
        {
            // In progressive bottom bar mode, the toolbar and locations button set in
            // SetupControls are replaced before base.SetupLayout runs. Location and linked-client
            // changes both reload the list.
            if(UIConfig.IsProgressiveBottomBar) 
            {
                ToolbarLocationsButton = null;
                BottomToolbar = new RollersBottomToolbar()
                    .WithLocations(isLocked: false, (Action)Reload)
                    .WithLinkedClients(((Action)Reload))
                    .Build();
            }
            base.SetupLayout();
        }

        protected override Task OnItemTapped(object item)
        {
            // The page is pushed for any tapped item; ModelIndex and ModelId are set only when the
            // item is a trainer Index.
            new PushNavigationCommand<TrainerPage>(Navigation, (page) => {
                if(item is Api.Models.Serialize.Trainer.Index content) {
                    page.ModelIndex = content;
                    page.ModelId = content.Id;
                }
            }).Execute(null);
            return base.OnItemTapped(item);
        }

        protected override void SetupListViewHeader()
        {
            ContentStackLayout.Children.Insert(0, SearchBar);
        }

        protected override async Task LoadPageAsync()
        {
            Request request = PrepareRequest();
            var response = await new TrainersController().IndexAsync(request);

            if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
            {
                // With exactly one result, the list is not filled. Switch navigation is used when
                // other pages are on the stack, and Detail navigation when this page is alone.
                // Both give TrainerPage that trainer's id. On any status other than Completed,
                // ItemsSource stays as it was.
                if(ShouldRedirectIfSingle && response.Trainers.Count == 1) 
                {
                    if (Navigation.NavigationStack.Count != 1)
                        new SwitchNavigationCommand<TrainerPage>(Navigation, (page) =>
                        {
                            page.ModelId = response.Trainers.First().Id;
                        }).Execute(null);
                    else new DetailNavigationCommand<TrainerPage>((page) =>
                        {
                            page.ModelId = response.Trainers.First().Id;
                        }).Execute(null);
                } 
                else ItemsSource = response.Trainers.OrderBy(x => x.Name).ToList();                
            }

        }

        protected virtual Request PrepareRequest()
        {
            var request = new Request(){
                UnifiedFilters = new Request.UnifiedFiltersHash{
                    Fulltext = SearchBar.Text,
                    TrainerActivityLocationIds = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current?.RealId,
                    Disabled = false,
                    ServiceCategoryId = RequestHelper.NullOrArray(Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.Id),
                    TagIds = Tag != null ? new long[] {Tag.Id} : null
                }
            };
            return request;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
