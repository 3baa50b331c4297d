/*
 * A collection cell that shows one workout: title, background image, duration, a star toggle and a
 * download progress bar. SetupUI builds the grid once, and OnModelUpdated fills it from each Index
 * model. For timer workouts OnModelUpdated also starts a content download that drives the progress
 * bar. Tapping the star sends the opposite starred state to the server and flips the local flag
 * only on success; a favorite event is logged when a workout becomes starred.
 */
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using Brasalia.Core.Api;
using Member.Base;
using Member.Base.Api;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Api.Models.Workouts.Show;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Views;
using Xamarin.Forms;
using TickHash = Member.Base.Api.Models.Stats.Create.Request.TickHash;

namespace Member.Base.Cells.CollectionCells
{
    [App.Platform.Ioc.Provides(typeof(CollectionWorkoutCell))]
    public class CollectionWorkoutCell : App.Platform.Forms.CollectionViewCell
    {
        #region Properties

        protected Grid LayoutCell;
        protected Image BackgroundImage;
        protected LoadingStackLayout LoadingLayout { get; set; }
        protected EscapeTitleLabel _title;
        protected Button StarButton { get; set; }
        protected Image ClockImage { get; set; }
        protected Label ClockLabel { get; set; }
        protected BoxView ProgressBar { get; set; }

        #endregion

        #region Methods

        protected override void SetupUI()
        {
            base.SetupUI();

            // The star button is the only child of LoadingLayout, the layout whose WaitFor wraps
            // the star request.
            StarButton = new Button
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Command = new Command(StarButtonClick),
            };

            LoadingLayout = new LoadingStackLayout {Children = {StarButton}};
            LoadingLayout.SetStyleClass("CollectionWorkoutCellLoadingLayout");

            LayoutCell = new Grid();
            LayoutCell.SetStyleClass("CollectionWorkoutCellContent");

            BackgroundImage = new Image();
            BackgroundImage.SetStyleClass("CollectionWorkoutCellImage");

            ClockImage = new Image();
            ClockImage.SetStyleClass("CollectionWorkoutCellClockImage");

            ClockLabel = new Label();
            ClockLabel.SetStyleClass("CollectionWorkoutCellClockLabel");


            _title = new EscapeTitleLabel();
            
            ProgressBar = new BoxView();
            ProgressBar.SetStyleClass("ProgressBarLine");

            // Unless their style classes place them elsewhere, these children share the grid's
            // single cell, and later ones draw on top. The background image is therefore at the
            // back and the progress bar in front.
            LayoutCell.Children.Add(BackgroundImage);
            LayoutCell.Children.Add(_title);
            LayoutCell.Children.Add(ClockLabel);
            LayoutCell.Children.Add(ClockImage);
            LayoutCell.Children.Add(LoadingLayout);
            LayoutCell.Children.Add(ProgressBar);
            
            Content = LayoutCell;
        }

        protected override void OnModelUpdated(object model)
        {
            if (model is Index workout)
            {
                _title.Text = workout.Title;
                // A null TotalTime shows 0. With an integer TotalTime of 150, the division gives
                // 2.
                ClockLabel.Text = (workout.TotalTime.GetValueOrDefault() / 60).ToString();
                // The landing image is used only when LogoUrl is null.
                BackgroundImage.Source = workout.LogoUrl ?? workout.LandingImageSource;
                UpdateStyles(workout);

                // Only timer workouts download content, and the check runs again each time a timer
                // workout is bound to this cell.
                if (workout.ItemType == Index.ItemTypeEnum.Timer)
                {
                    DownloadWorkoutContent();
                }
            }
        }

        #region Events

        private async void StarButtonClick()
        {
            // Model is read at click time, so a reused cell acts on the workout it currently
            // shows.
            var workout = Model as Index;
            if (workout is null)
            {
                return;
            }

            // Requests the opposite of the current flag: for example, Starred false sends true.
            // WaitFor awaits the call and returns its response.
            var response =
                await LoadingLayout.WaitFor(
                    new StarsController().StarWorkout(
                        workout.Id,
                        !workout.Starred));

            // On failure the local flag and the button style stay unchanged.
            if (!response.IsSuccessStatusCode)
            {
                return;
            }

            workout.Starred = !workout.Starred;
            UpdateStyles(workout);
            // Only adding a favorite is tracked; unstarring logs nothing.
            if (workout.Starred) 
                StatsController.TrackWorkoutEvent(TickHash.OperationNameEnum.AddFavorite, workout.Id);
        }

        #endregion

        #region Stars

        private void UpdateStyles(Index workout)
        {
            // StarButton is null before SetupUI runs, hence the null check.
            StarButton?
                .SetStyleClass(workout.Starred
                    ? "CollectionViewButtonStarred"
                    : "CollectionViewButtonUnStarred");
        }

        #endregion

        #region Downloads

        private void DownloadWorkoutContent()
        {
            if (!(Model is Index workout))
            {
                return;
            }
            
            // The content check and the start of the download run on the main thread for the
            // workout captured here, which is the model current when this method ran.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The download is skipped when content is already present; otherwise
                // DownloadContent reports progress through UpdateProgressBar.
                if (!await workout.ContentDownloaded())
                {
                    workout.DownloadContent(UpdateProgressBar);
                }
            });
        }

        #endregion

        #region Progress Bar

        private void UpdateProgressBar(double progress)
        {
            // The bar is visible only while progress is strictly between 0 and 1. Its width is
            // that fraction of the cell width: for example, 0.25 on a 200-wide cell gives 50.
            ProgressBar.IsVisible = progress > 0 && progress < 1;
            ProgressBar.WidthRequest = progress * Width;
        }

        #endregion

        #endregion
    }
}
