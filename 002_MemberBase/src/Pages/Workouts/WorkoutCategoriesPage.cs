using System.Threading.Tasks;
using App.Platform.Commands.Navigation;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Club;
using Member.Base.Api.Models.WorkoutCategories.Index;
using Member.Base.Cells.CollectionCells;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.WorkoutCategory.Index;

namespace Member.Base.Pages.Workouts
{
    /// <summary>
    /// Grid of the workout categories of the club in the intent, or of all clubs when there is no
    /// intent. Tapping a category opens its workouts.
    /// </summary>
    [Provides(typeof(WorkoutCategoriesPage))]
    public class WorkoutCategoriesPage : AsyncStarredListViewPageWithIntent<Lookup, CollectionWorkoutCategoryCell>
    {
        public override bool UseCollectionView => true;

        /// <summary>
        /// Two columns on phones and three on tablets.
        /// </summary>
        public int CellsInRow => Device.Idiom != TargetIdiom.Tablet ? 2 : 3;

        protected override void SetupControls()
        {
            base.SetupControls();

            CollectionList.ItemsLayout = new GridItemsLayout(CellsInRow, ItemsLayoutOrientation.Vertical);
        }

        /// <summary>
        /// The club's own title for the section wins over the localized one.
        /// </summary>
        protected override void OnIntentSet()
        {
            base.OnIntentSet();

            Title = Intent?.Title ?? Localization.WorkoutsPage.Title;
        }

        protected override void SetupListViewHeader()
        {
            // The search bar sits above the grid.
            ContentStackLayout.Children.Insert(0, SearchBar);
        }

        protected override void OnPageLoading()
        {
            // Cleared first so the previous results do not show while a reload runs.
            ItemsSource = null;

            base.OnPageLoading();
        }

        protected override Task OnItemTapped(object item)
        {
            new NavigationCommand<Index, WorkoutsPage>(Navigation).Execute(item as Index);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Hidden categories are left out; the rest come in the club's order of priority.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            var response = await new WorkoutCategoriesController().IndexAsync(new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Fulltext = SearchBar.Text,
                    ClubId = Intent != null && Intent.Id >= 0 ? Intent.Id : (long?)null,
                    Hidden = false,
                    Starred = ShowStarred
                },
                UnifiedSorting = new Request.UnifiedSortingHash
                {
                    Priority = true
                }
            });

            ItemsSource = response.Data;
        }
    }
}
