/*
 * Gets the workout and then fills the video player and description. LoadPageAsync uses the workout
 * that came with the intent, or fetches it by id. OnPageLoaded then fills the views, or turns the
 * load into a failure when no workout was found. The spinner is shown while loading and hidden
 * once the views are filled.
 */
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Forms;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Media;
using Xamarin.Forms;

namespace Member.Base.Pages.Workouts
{
    /// <summary>
    /// Plays a video workout: the video above its description, titled with the workout's title.
    /// The workout comes with the intent or is fetched by the intent's WorkoutId.
    /// </summary>
    [Provides(typeof(VideoWorkoutPage))]
    public class VideoWorkoutPage : AsyncContentPageWithIntent<PreviewExercisesPage.IntentType>
    {
        public Api.Models.Serialize.Workout.Show Model { get; set; }

        public SmartVideoView VideoView { get; set; }
        public Label DescriptionLabel { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            VideoView = new SmartVideoView { ClassId = "Video", HeightRequest = 240 };
            DescriptionLabel = new Label { StyleClass = new[] { "ScrollerLabel" }, ClassId = "Description" };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            Content = new StackLayout
            {
                Children =
                {
                    VideoView,
                    ActivityIndicator,
                    new ScrollView { ClassId = "Scroller", VerticalOptions = LayoutOptions.FillAndExpand, Content = DescriptionLabel }
                }
            };
        }

        protected override void SetupLoadingLayout()
        {
            base.SetupLoadingLayout();
            // The spinner sits between the video and the description, and it stays visible until
            // OnPageLoaded hides it.
            ActivityIndicator.IsVisible = true;
        }

        protected override async Task LoadPageAsync()
        {
            // If the intent carries only a WorkoutId, as WorkoutLandingPage sends, the workout is
            // fetched here. A response without a workout leaves Model null.
            Model = Intent.Workout ?? (await new WorkoutsController().ShowAsync(Intent.WorkoutId)).Workout;
        }

        protected override void OnPageLoaded()
        {
            // With no workout from either source, the load fails before base.OnPageLoaded runs, so
            // none of the views below are touched.
            if (Model == null)
            {
                OnPageFailed();
                return;
            }

            base.OnPageLoaded();

            ActivityIndicator.IsVisible = false;
            Title = Model.Title;
            // A missing description becomes an empty string before HTML entities are expanded.
            DescriptionLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Description ?? "");
            VideoView.ThumbnailUrl = Model.LandingImageUrl;
            VideoView.Url = Model.VideoUrl;
        }
    }
}
