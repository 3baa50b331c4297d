/*
 * Lists the exercises of one workout, with a section header string inserted wherever the section
 * title changes, and opens PreviewExercisePage for a tapped exercise. LoadPageAsync fetches the
 * workout by WorkoutId when the intent carries none. SetupLoadedLayout then builds the mixed list
 * of header strings and exercise view models. TemplateSelector renders strings as headers and all
 * other items with the exercise cell, and the opened page receives the same Workout object the
 * list was built from.
 */
using Brasalia.Core.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms;
using System.Linq;
using Member.Base.Api.Models.Workouts.Show;
using App.Platform.ViewModels;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Excercise;
using Member.Base.Cells.CollectionCells;
using App.Platform.Forms.Controls;
using Xamarin.Essentials;
using App.Platform.Commands;
using App.Platform.Ioc;
using Member.Base.Commands;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Headers;
using Member.Base.Api.Controllers.Stats;
using static Member.Base.Api.Models.Stats.Create.Request;

namespace Member.Base.Pages.Workouts
{
    [Provides(typeof(PreviewExercisesPage))]
    public class PreviewExercisesPage : AsyncBaseListViewPageWithIntent<PreviewExercisesPage.IntentType, Member.Base.Cells.CollectionCells.CollectionPreviewExerciseCell>
    {

        public override bool UseCollectionView => true;

        public PreviewExercisesPage()
        {
            Title = Localization.PreviewExercisesPage.Title;
        }

        public class IntentType
        {
            /// <summary>
            /// Used only to fetch the workout when Workout is null.
            /// </summary>
            public long WorkoutId { get; set; }
            public Api.Models.Serialize.Workout.Show Workout { get; set; }
        }

        protected override void SetupControls()
        {
            base.SetupControls();
            CollectionList.ItemTemplate = new TemplateSelector(new DataTemplate(Resolver.Resolve<CollectionPreviewExerciseCell>));
        }

        public void HandleTap(object item)
        {
            OnItemTapped(item);
        }

        /// <summary>
        /// Items that yield no exercise model do nothing.
        /// </summary>
        protected async override Task OnItemTapped(object item)
        {
            var element = item.GetModelFromObject<Api.Models.Serialize.Excercise.Show>();
            if (element is not null)
            {
                new PushNavigationCommand<PreviewExercisePage>(Navigation, (page) =>
                {
                    page.Model = element;
                    page.Workout = Intent.Workout;
                }).Execute(null);
            }
        }

        protected async override Task LoadPageAsync()
        {
            if (Intent.Workout is null)
            {
                Api.Models.Workouts.Show.Response workoutResponse = await new WorkoutsController().ShowAsync(Intent.WorkoutId);

                // On a failed fetch it returns with Intent.Workout still null.
                if (workoutResponse.StatusCode != StatusCode.Completed)
                {
                    return;
                }

                Intent.Workout = workoutResponse.Workout;
            }

            // Reports a Preview event only when this page is on top of the navigation stack.
            if (Navigation?.NavigationStack?.LastOrDefault() == this)
            {
                StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.Preview, workoutId: Intent.Workout.Id);
            }
        }

        protected override void SetupLoadedLayout()
        {
            List<object> sourceList = new List<object>();

            string previousSectionTitle = null;
            foreach (Api.Models.Serialize.Excercise.Show excercise in Intent.Workout.Excercises)
            {
                // For example, titles "A", "A", none, "A" give a header before the first and the
                // fourth exercise, because the blank title resets previousSectionTitle.
                if (!string.IsNullOrWhiteSpace(excercise.SectionTitle) && excercise.SectionTitle != previousSectionTitle)
                {
                    sourceList.Add(excercise.SectionTitle);
                }
                previousSectionTitle = excercise.SectionTitle;

                // Each exercise is wrapped in an ElementViewModel, while headers stay plain
                // strings, so TemplateSelector can tell the two apart.
                sourceList.Add(new ElementViewModel(excercise));
            }

            ItemsSource = sourceList;
        }

        public class TemplateSelector : DataTemplateSelector
        {
            private DataTemplate ExerciseTemplate { get; }
            private DataTemplate HeaderTemplate { get; } = new DataTemplate(typeof(CollectionTextHeader));

            public TemplateSelector(DataTemplate exerciseTemplate)
            {
                ExerciseTemplate = exerciseTemplate;
            }

            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                // Any string item is a section header; every other item gets the exercise cell
                // template.
                if (item is string)
                {
                    return HeaderTemplate;
                }

                return ExerciseTemplate;
            }
        }
    }
}
