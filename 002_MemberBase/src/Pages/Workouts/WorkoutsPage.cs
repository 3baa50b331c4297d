/*
 * Lists workouts in a grid, limited to one category when an intent is given, with search, a
 * starred filter and an optional toolbar toggle for private workouts only. LoadPageAsync asks
 * WorkoutsController for workouts using the search text, the starred flag and the intent's
 * category id, sorted by title, then filters for private ones on the device if the toggle is on.
 * OnPageLoaded hands the gathered list to ItemsSource. A tap opens either a video page or a
 * landing page, and the toggle flips the filter and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Api.Models.Serialize.WorkoutCategory;
using Member.Base.Api.Models.Workouts.Index;
using Member.Base.Cells.CollectionCells;
using Member.Base.Commands;
using Xamarin.Forms;

namespace Member.Base.Pages.Workouts
{
    [ProvidesAttribute(typeof(WorkoutsPage))]
    [XamlRef("WorkoutsPage")]
    public class WorkoutsPage : AsyncStarredListViewPageWithIntent<Api.Models.Serialize.WorkoutCategory.Index, CollectionWorkoutCell>
    {
        public bool ShowPrivateWorkoutsOnly { get; set; }
        public int CellsInRow
        {
            get
            {
                // Tablets get three columns and every other idiom two.
                return Device.Idiom == TargetIdiom.Tablet ? 3 : 2;
            }
        }
        protected List<Api.Models.Serialize.Workout.Index> Workouts { get; set; }
        public Button ToolbarPrivateWorkoutsButton { get; set; }

        /// <summary>
        /// Static, so it applies to every WorkoutsPage and must be set before SetupToolbar runs.
        /// </summary>
        public static bool ShouldShowPrivateFilterInToolbar { get; set; } = true;
        /// <summary>
        /// Static; when true, video workouts skip the landing page.
        /// </summary>
        public static bool ShouldShowVideoPageImmediately { get; set; } = true;

        public override bool UseCollectionView => true;

        protected override void SetupControls()
        {
            base.SetupControls();
            // The column count is read once here and is not recomputed later.
            CollectionList.ItemsLayout = new GridItemsLayout(CellsInRow, ItemsLayoutOrientation.Vertical);
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
             
            // The footer is added only when one is registered with the resolver.
            if (Resolver.IsRegistered<IWorkoutsPageFooter>())
            {
                ContentStackLayout.Children.Add(Resolver.Resolve<IWorkoutsPageFooter>() as View);
            }
        }
        protected override void OnPageLoading()
        {
            base.OnPageLoading();
            // A category intent supplies the title; without one the generic title is used.
            Title = Intent != null ? Intent.Name : Localization.WorkoutsPage.Title;
            SearchBar.Placeholder = Localization.WorkoutsPage.SearchPlaceholder;
        }

        protected override Task OnItemTapped(object item)
        {
            Api.Models.Serialize.Workout.Index model = item as Api.Models.Serialize.Workout.Index;

            if (model != null)
            {
                if (ShouldShowVideoPageImmediately && model.ItemType == Api.Models.Serialize.Workout.Index.ItemTypeEnum.Video)
                {
                    // The video page gets only the workout id, not the model.
                    new PushNavigationCommand<PreviewExercisesPage.IntentType, VideoWorkoutPage>(Navigation, null, true).Execute(new PreviewExercisesPage.IntentType() { WorkoutId = model.Id });
                    return Task.FromResult(false);
                }

                // The landing page gets the full model and a reference back to this page.
                new PushNavigationCommand<WorkoutLandingPage>(Navigation, (WorkoutLandingPage page) =>
                {
                    page.Model = model;
                    page.WorkoutsPage = this;
                }).Execute(null);
            }
            // Every path returns a completed false.
            return Task.FromResult(false);
        }

        protected override void SetupListViewHeader()
        {
            // Puts the search bar above all other content.
            ContentStackLayout.Children.Insert(0, SearchBar);
        }

        protected override async Task LoadPageAsync()
        { 
            // A new list on each load, so a reload replaces the previous results instead of adding
            // to them.
            Workouts = new List<Api.Models.Serialize.Workout.Index>();

            Api.Models.Workouts.Index.Request request = new Api.Models.Workouts.Index.Request
            {
                UnifiedFilters = new Api.Models.Workouts.Index.Request.UnifiedFiltersHash
                {
                    Starred = ShowStarred,
                    Fulltext = SearchBar.Text,
                    CategoryIds = Intent != null ? new List<long> { Intent.Id } : null
                },
                UnifiedSorting = new Api.Models.Workouts.Index.Request.UnifiedSortingHash
                {
                    Title = true,
                    CreatedAt = false
                }
            };

            var response = await new WorkoutsController().IndexAsync(request);

            // On a failed response Workouts stays empty, so the list shows nothing.
            if (response.IsSuccessStatusCode)
            {
                if (ShowPrivateWorkoutsOnly)
                    response.Workouts = response.Workouts.Where(x => x.Visibility == Api.Models.Serialize.Workout.Index.VisibilityEnum.Private).ToList();

                Workouts.AddRange(response.Workouts); 
            }
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            ItemsSource = Workouts;
        }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            if (ShouldShowPrivateFilterInToolbar)
            {
                ToolbarPrivateWorkoutsButton = new Button
                {
                    StyleClass = new[] { "ToolbarLayoutButtonToolbarCircleButton" },
                    Text = Localization.AllText,
                    Command = new Command(x =>
                    {
                        // Each press flips the filter, e.g. from all workouts to private only,
                        // updates the label and reloads the list.
                        ShowPrivateWorkoutsOnly = !ShowPrivateWorkoutsOnly;
                        ToolbarPrivateWorkoutsButton.Text = ShowPrivateWorkoutsOnly ? Localization.MyText : Localization.AllText;
                        Reload();
                    })
                };

                // Matches the label to the current flag, so a page opened with
                // ShowPrivateWorkoutsOnly already true starts with the "mine" text.
                ToolbarPrivateWorkoutsButton.Text = ShowPrivateWorkoutsOnly ? Localization.MyText : Localization.AllText;

                ToolbarElements.Add(ToolbarPrivateWorkoutsButton);
            }
        }
    }
}
