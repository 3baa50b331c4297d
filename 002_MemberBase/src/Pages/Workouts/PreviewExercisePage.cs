/*
 * Shows one exercise of a workout: a video or image area on top, a scrolling block of up to six
 * title/value stats, a subtitle, a description and an optional note, and a bar that leads to the
 * next exercise. SetupControls builds the controls and SetupLayout arranges them and hooks
 * resizing. UpdateView then fills them from Model and Workout, which the caller must set before
 * the page loads. LoadPageAsync and OnDisappearing report preview events to StatsController, and
 * the _isNext flag set by the next-exercise tap decides whether leaving the page counts as a
 * Preview event.
 */
using App.Platform.Services.ResourceService;
using Brasalia.Core.Api;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform.Commands;
using App.Platform.Commands.Navigation;
using System;
using App.Platform.Ioc;
using Member.Base.Commands;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Models.Serialize.Excercise;
using Member.Base.Api.Models.Workouts.Show;
using System.Linq;
using Member.Base.Cells.CollectionCells;
using App.Platform.ViewModels;
using static Member.Base.Api.Models.Stats.Create.Request;
using App.Platform.Forms.Controls;
using App.Platform.Utils;
using App.Platform.Forms.Helpers;

namespace Member.Base.Pages.Workouts
{
    [Provides(typeof(PreviewExercisePage))]
    public class PreviewExercisePage : AsyncContentPage
    {
        /// <summary>
        /// Size of both label arrays. The Tabata kind fills all six pairs, the other kinds fill
        /// fewer, and unused pairs end up hidden.
        /// </summary>
        public const int NUMBER_OF_LABELS = 6;

        /// <summary>
        /// When true, ApplyUpper upper-cases every stat title before it is shown.
        /// </summary>
        protected bool UppercaseLabels = true;
        public Api.Models.Serialize.Excercise.Show Model { get; set; }
        public Api.Models.Serialize.Workout.Show Workout { get; set; }

        public Label[] TitleLabels = new Label[NUMBER_OF_LABELS];
        public Label[] ValueLabels = new Label[NUMBER_OF_LABELS];

        public EmbeddedVideoWebView WebView;
        public Image ImagePreview;
        public StackLayout LabelsLayout;
        public Label NameLabel;
        protected Grid TopGrid;
        protected Label NotesTitle;
        protected Label KindLabels;
        /// <summary>
        /// Set only by the next-exercise tap, so OnDisappearing can tell moving to the next
        /// exercise apart from leaving the page.
        /// </summary>
        protected bool _isNext;

        public Label SubtitleLabel { get; set; }
        public Label DescriptionLabel { get; set; }

        public View NotesSeparator { get; set; }
        public Label NotesLabel { get; set; }

        public StackLayout NotesLayout { get; set; }
        public Grid BottomLayout { get; set; }

        /// <summary>
        /// The exercise after Model in Workout.Excercises, found by UpdateView. It is null on the
        /// last exercise, and BottomLayout is then hidden.
        /// </summary>
        protected Api.Models.Serialize.Excercise.Show _nextExercise;

        /// <summary>
        /// Whether UpdateView fills the page from Model; a page that shows the exercise its own way
        /// turns it off.
        /// </summary>
        protected virtual bool UseParentLogic => true;


        /// <summary>
        /// Reports a workout Preview event whenever the page goes away, except after the
        /// next-exercise tap.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (!_isNext)
            {
                StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.Preview, workoutId: Workout.Id);
            }


            base.OnDisappearing();
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            WebView = new EmbeddedVideoWebView() { StyleClass = new string[] { "StackLayoutVideoView" }, ClassId = "VideoView" };
            WebView.StatusChanged += WebView_StatusChanged;

            NameLabel = new Label() { StyleClass = new string[] { "StackLayoutStackLayoutLabelsLayoutLabelNameLabel" }, ClassId = "NameLabel" };
            SubtitleLabel = new Label() { StyleClass = new string[] { "StackLayoutStackLayoutBottomSectionLabelSubtitle" }, ClassId = "Subtitle" };
            DescriptionLabel = new Label() { StyleClass = new string[] { "StackLayoutStackLayoutBottomSectionLabelDescription" }, ClassId = "Description" };
            NotesLabel = new Label() { StyleClass = new string[] { "StackLayoutStackLayoutBottomSectionLabelDescription" }, ClassId = "Description" };

            // NameLabel is the first child, and SetupLayout appends the six stat pairs after it.
            LabelsLayout = new StackLayout() { StyleClass = new string[] { "StackLayoutStackLayoutLabelsLayout" }, ClassId = "LabelsLayout", Children = { NameLabel } };
            // Hidden until UpdateView finds an image-kind media item.
            ImagePreview = new Image() { BackgroundColor = Color.Transparent, Aspect = Aspect.AspectFit, IsVisible = false };
            ImagePreview.SetStyleClass("ImagePreview");
            // The tap reads ImagePreview.Source at tap time, so it opens whatever image UpdateView
            // last set.
            ImagePreview.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { OnShowPreviewImage(ImagePreview.Source); }) });
        }

        private void WebView_StatusChanged(VideoNetworksStatus obj)
        {
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            TopGrid = new ();
            TopGrid.Children.Add(WebView);
            TopGrid.Children.Add(ImagePreview);

            // Each pair sits in its own StackLayout so title and value stay together. The arrays
            // keep references so UpdateView can set text and visibility by index.
            for (int i = 0; i < NUMBER_OF_LABELS; i++)
            {
                TitleLabels[i] = new Label() { StyleClass = new string[] { "StackLayoutStackLayoutsLayoutStackLayoutLabelTitleLabel" }, ClassId = "TitleLabel" };
                ValueLabels[i] = new Label() { StyleClass = new string[] { "StackLayoutStackLayoutLabelsLayoutStackLayoutLabel" }, ClassId = "ValueLabel" };
                LabelsLayout.Children.Add(new StackLayout()
                {
                    StyleClass = new string[] { "StackLayoutStackLayoutLabelsLayoutStackLayout" },
                    Children =
                    {
                        TitleLabels[i],
                        ValueLabels[i]
                    }
                });
            }

            NotesTitle = new Label() { IsVisible = false, StyleClass = new string[] { "StackLayoutStackLayoutBottomSectionLabelSubtitle" }, Text = Localization.WorkoutPage.Note + ":" };
            NotesLayout = new StackLayout() { IsVisible = false, StyleClass = new string[] { "StackLayoutStackLayoutBottomSection" }, Children = { NotesTitle, NotesLabel } };
            NotesSeparator = new StackLayout() { StyleClass = new string[] { "StackLayoutStackLayoutSeparator2" }, ClassId = "Separator2", IsVisible = false };

            var bottomFrame = new StackLayout()
            {
                Spacing = 0,
                Children =
                {
                    LabelsLayout,
                    new StackLayout
                    {
                        StyleClass = new string[] { "StackLayoutStackLayoutSeparator2" },
                        ClassId = "Separator2"
                    },
                    new StackLayout
                    {
                        StyleClass = new string[] { "StackLayoutStackLayoutBottomSection" },
                        ClassId = "BottomSection",
                        Children =
                        {
                            SubtitleLabel,
                            DescriptionLabel,
                        }
                    },
                    NotesSeparator,
                    NotesLayout
                }
            };

            // Hidden until UpdateView finds a following exercise.
            BottomLayout = new Grid() { IsVisible = false };
            BottomLayout.SetStyleClass("NextExerciseLayout");
            BottomLayout.Children.Add(new Label() { StyleClass = new string[] { "NextExerciseLabel" }, Text = Resolver.Resolve<Localization>().PreviewExercisesPage.NextExercise }, 1, 0);
            BottomLayout.Children.Add(new Image() { StyleClass = new string[] { "ArrowImage" } }, 2, 0);
            BottomLayout.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() =>
            {
                // Must be set before navigating, so that this page's OnDisappearing skips its
                // Preview event.
                _isNext = true;

                // The new page gets the next exercise and the same workout object, so its own
                // UpdateView can find the exercise after that one.
                new SwitchNavigationCommand<PreviewExercisePage>(Navigation, (page) =>
                {
                    page.Model = _nextExercise;
                    page.Workout = Workout;
                }).Execute(null);
            }) });

            var layout = new StackLayout
            {
                Children =
                {
                    TopGrid,
                    new StackLayout
                    {
                        StyleClass = new string[] { "StackLayoutStackLayoutSeparator" },
                        ClassId = "Separator",
                        StyleId = "Separator"
                    },
                    new ScrollView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Content = bottomFrame
                    },
                    BottomLayout
                }
            };

            base.Content = layout;

            // BottomLayout is already a child of layout; LayoutChanged is hooked so the video
            // height follows the page width.
            if (base.Content is Layout<View> content)
            {
                content.LayoutChanged += ContentLayoutChanged;
            }
        }

        /// <summary>
        /// Keeps the video area at 16:9 of the content width minus the horizontal padding. For
        /// example, a width of 360 with no padding gives 360 / 16 * 9 = 202.5. TopGrid takes the
        /// same height, so an image preview fills the same space.
        /// </summary>
        protected void ContentLayoutChanged(object sender, EventArgs e)
        {
            if (base.Content is Layout<View> content)
            {
                WebView.HeightRequest = (base.Content.Width - content.Padding.Left - content.Padding.Right) / 16 * 9;
                TopGrid.HeightRequest = WebView.HeightRequest;
            }
        }

        protected override Task LoadPageAsync()
        {
            // IndexOf is zero-based, hence the +1. If Model is not in the list, it returns -1 and
            // the reported order is 0.
            var index = Workout.Excercises.IndexOf(Model);
            StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.PreviewExercise, workoutId: Workout.Id, exerciseOrder: index + 1);

            return base.LoadPageAsync();
        }

        public override void UpdateView()
        {
            base.UpdateView();

            // The base UpdateView has still run; only the filling below is skipped.
            if (!UseParentLogic)
            {
                return;
            }

            Title = "";

            NameLabel.Text = Model.Name;

            // The note parts start hidden in SetupLayout and are shown here only when the note has
            // visible text.
            if (!string.IsNullOrWhiteSpace(Model.Note))
            {
                NotesLabel.Text = Model.Note;
                NotesSeparator.IsVisible = true;
                NotesLayout.IsVisible = true;
                NotesTitle.IsVisible = true;
            }

            // If either media item is an image, the picture is shown. The loop URL is used unless
            // it is null or empty, in which case the preview URL is used.
            if (Model.LoopVideo?.Kind == "image" || Model.PreviewVideo?.Kind == "image")
            {
                ImagePreview.IsVisible = true;
                ImagePreview.Source = string.IsNullOrEmpty(Model.LoopVideo?.Url) ? Model.PreviewVideo?.Url : Model.LoopVideo?.Url;
            }

            // The player is hidden only when neither item has a player URL. Otherwise the loop
            // player URL is embedded, falling back to the preview one, and the same URL serves as
            // BaseUrl.
            if (string.IsNullOrEmpty(Model.LoopVideo?.PlayerUrl) && string.IsNullOrEmpty(Model.PreviewVideo?.PlayerUrl))
            {
                WebView.IsVisible = false;
            }
            else
            {
                WebView.IsVisible = true;
                WebView.Source = new HtmlWebViewSource
                {
                    Html = VideoNetworks.EmbedVideoCode(Model.LoopVideo?.PlayerUrl ?? Model.PreviewVideo.PlayerUrl ?? string.Empty),
                    BaseUrl = Model.LoopVideo?.PlayerUrl ?? Model.PreviewVideo.PlayerUrl
                };
            }

            // Clearing every pair first means pairs the chosen kind does not set end up blank and
            // are hidden by the last loop. A kind outside the three below shows no stats at all.
            for (int i = 0; i < NUMBER_OF_LABELS; i++)
            {
                TitleLabels[i].Text = string.Empty;
                ValueLabels[i].Text = string.Empty;
            }

            if (Model.Kind == Api.Models.Serialize.Excercise.Show.KindEnum.Time)
            {
                TitleLabels[0].Text = ApplyUpper(Localization.PreviewExercisesPage.Time);
                // Seconds become minutes and seconds; for example, Work 95 gives "01:35".
                ValueLabels[0].Text = TimeSpan.FromSeconds(Model.Work).ToString("mm\\:ss", Localization.Culture);

                TitleLabels[1].Text = ApplyUpper(Localization.PreviewExercisesPage.Kcals);
                // A kcal value of zero or below gives a blank value, which hides this pair in the
                // loop below.
                ValueLabels[1].Text = Model.Kcals > 0 == false ? "" : Model.Kcals.ToString();
            }
            else if (Model.Kind == Api.Models.Serialize.Excercise.Show.KindEnum.Tabata)
            {
                TitleLabels[0].Text = ApplyUpper(Localization.PreviewExercisesPage.PrepTime);
                ValueLabels[0].Text = TimeSpan.FromSeconds(Model.Prepare).ToString("mm\\:ss", Localization.Culture);

                TitleLabels[1].Text = ApplyUpper(Localization.PreviewExercisesPage.WorkTime);
                ValueLabels[1].Text = TimeSpan.FromSeconds(Model.Work).ToString("mm\\:ss", Localization.Culture);

                TitleLabels[2].Text = ApplyUpper(Localization.PreviewExercisesPage.RestTime);
                ValueLabels[2].Text = TimeSpan.FromSeconds(Model.Rest).ToString("mm\\:ss", Localization.Culture);

                TitleLabels[3].Text = ApplyUpper(Localization.PreviewExercisesPage.Sessions);
                ValueLabels[3].Text = $"{Model.Sessions}";

                TitleLabels[4].Text = ApplyUpper(Localization.PreviewExercisesPage.Cycles);
                ValueLabels[4].Text = $"{Model.Cycles}";

                TitleLabels[5].Text = ApplyUpper(Localization.PreviewExercisesPage.Kcals);
                ValueLabels[5].Text = Model.Kcals > 0 == false ? "" : Model.Kcals.ToString();
            }
            else if (Model.Kind == Api.Models.Serialize.Excercise.Show.KindEnum.Sets_Reps)
            {
                // For this kind, Sessions is shown as sets, Cycles as reps and Notes as the
                // weight.
                TitleLabels[0].Text = ApplyUpper(Localization.PreviewExercisesPage.Sets);
                ValueLabels[0].Text = Model.Sessions.ToString();

                TitleLabels[1].Text = ApplyUpper(Localization.PreviewExercisesPage.Reps);
                ValueLabels[1].Text = Model.Cycles.ToString();

                TitleLabels[2].Text = ApplyUpper(Localization.PreviewExercisesPage.Weight);
                ValueLabels[2].Text = Model.Notes;

                TitleLabels[3].Text = ApplyUpper(Localization.PreviewExercisesPage.Kcals);
                ValueLabels[3].Text = Model.Kcals > 0 == false ? "" : Model.Kcals.ToString();
            }

            for (int i = 0; i < NUMBER_OF_LABELS; i++)
            {
                // A pair is shown only when its value has visible text, so the title and value
                // appear or vanish together.
                ValueLabels[i].IsVisible = TitleLabels[i].IsVisible = string.IsNullOrWhiteSpace(ValueLabels[i].Text) == false;
            }

            SubtitleLabel.Text = Model.PreviewVideo.SubTitle;
            DescriptionLabel.Text = Model.PreviewVideo.Description;

            // Here the exercise is matched by Id, not by the reference IndexOf uses in
            // LoadPageAsync.
            var currentExercise = Workout.Excercises?.FirstOrDefault(x => x.Id == Model?.Id);

            if (currentExercise != null)
            {
                var currentOrder = Workout.Excercises.IndexOf(currentExercise);

                // For example, with 5 exercises and the current one at index 4, the test 4 + 1 < 5
                // fails, so _nextExercise is null and the next bar is hidden.
                _nextExercise = currentOrder + 1 < Workout.Excercises.Count ? Workout.Excercises[currentOrder + 1] : null;

                BottomLayout.IsVisible = _nextExercise != null;
            }
        }
        /// <summary>
        /// Returns the text unchanged when UppercaseLabels is false; otherwise returns it
        /// upper-cased with the current culture.
        /// </summary>
        private string ApplyUpper(string text)
        {
            if (UppercaseLabels == false)
            {
                return text;
            }

            return text.ToUpper();

        }


        /// <summary>
        /// Passes the image source as the navigation argument to the full-screen image page.
        /// </summary>
        protected void OnShowPreviewImage(object obj)
        {
            new NavigationCommand<object, FullScreenImagePage>(Navigation, null, false).Execute(obj);
        }
    }
}
