/*
 * Shows a workout chosen from a list: its picture, title, subtitle, length and a scrolling
 * description. The open button sends the member to one of three pages, picked by the workout's
 * ItemType. The preview and video pages get an intent that holds only the workout's id, so they
 * fetch the full workout themselves. The timer page gets this page's Model as it is.
 */
using App.Platform;
using App.Platform.Ioc;
using Member.Base.Commands;
using Xamarin.Forms;
using ItemTypeEnum = Member.Base.Api.Models.Serialize.Workout.Index.ItemTypeEnum;

namespace Member.Base.Pages.Workouts
{
    /// <summary>
    /// Introduces a workout from the list: its picture, title, length and description, with a
    /// button that opens it the way its type needs (timer, exercise preview or video).
    /// </summary>
    [Provides(typeof(WorkoutLandingPage))]
    public class WorkoutLandingPage : AsyncContentPage
    {
        /// <summary>
        /// OnPageLoaded and OpenWorkout read this without a null check, so the caller must set it
        /// before the page loads.
        /// </summary>
        public Api.Models.Serialize.Workout.Index Model { get; set; }

        /// <summary>
        /// The list this page was opened from.
        /// </summary>
        public WorkoutsPage WorkoutsPage { get; set; }

        public Image LandingImage { get; set; }
        public Label TitleLabel { get; set; }
        public Label SubTitleLabel { get; set; }
        public Label TotalTimeLabel { get; set; }
        public Label DescriptionLabel { get; set; }
        public Button OpenButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            // AspectFill crops the picture so that it fills its slot.
            LandingImage = new Image { ClassId = "LandingImage", Aspect = Aspect.AspectFill };
            TitleLabel = new Label { ClassId = "Title" };
            SubTitleLabel = new Label { ClassId = "SubTitle" };
            TotalTimeLabel = new Label { ClassId = "TotalTime" };
            DescriptionLabel = new Label { StyleClass = new[] { "ScrollerLabel" }, ClassId = "Description" };
            OpenButton = new Button { ClassId = "Open", Command = new Command(OpenWorkout) };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // The middle block fills the height between the image and OpenButton, and the
            // description scrolls inside it. This keeps the button at the bottom however long the
            // text is.
            Content = new StackLayout
            {
                Children =
                {
                    LandingImage,
                    new StackLayout
                    {
                        ClassId = "Content",
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            TitleLabel,
                            SubTitleLabel,
                            TotalTimeLabel,
                            new ScrollView { ClassId = "Scroller", Content = DescriptionLabel }
                        }
                    },
                    OpenButton
                }
            };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            // The workout's category name is used as the title when it has one. Otherwise the
            // localized title is shown.
            Title = Model.CategoryName ?? Localization.WorkoutPage.Title;
            LandingImage.Source = Model.LandingImageSource;
            TitleLabel.Text = Model.Title;
            SubTitleLabel.Text = Model.SubTitle;
            TotalTimeLabel.Text = Model.TotalTimeInMinsTimeString;
            // A missing description becomes an empty string before HTML entities are expanded.
            DescriptionLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Description ?? "");
            // This uses the same test as OpenWorkout's first case. Preview workouts show the
            // preview page's title, while video and all other workouts show the start label.
            OpenButton.Text = Model.ItemType == ItemTypeEnum.Preview ? Localization.PreviewExercisesPage.Title : Localization.WorkoutPage.StartButton;
        }

        /// <summary>
        /// A preview workout opens its exercise list, a video workout its player, and any other
        /// workout the timer.
        /// </summary>
        protected virtual void OpenWorkout()
        {
            // For example, a Video workout pushes VideoWorkoutPage with only WorkoutId = Model.Id
            // set. That page's LoadPageAsync then finds Workout null and fetches the workout by
            // that id.
            switch (Model.ItemType)
            {
                case ItemTypeEnum.Preview:
                    new PushNavigationCommand<PreviewExercisesPage.IntentType, PreviewExercisesPage>(Navigation)
                        .Execute(new PreviewExercisesPage.IntentType { WorkoutId = Model.Id });
                    break;
                case ItemTypeEnum.Video:
                    new PushNavigationCommand<PreviewExercisesPage.IntentType, VideoWorkoutPage>(Navigation)
                        .Execute(new PreviewExercisesPage.IntentType { WorkoutId = Model.Id });
                    break;
                default:
                    // The timer page gets the list's own workout item, not a request for one.
                    new PushNavigationCommand<Api.Models.Serialize.Workout.Index, WorkoutPage>(Navigation).Execute(Model);
                    break;
            }
        }
    }
}
