/*
 * Displays a workout category as a logo with its title and a star toggle layered in one grid cell.
 * Tapping the star sends the opposite of the current Starred value to the stars controller,
 * waiting on the loading layout. Only a successful response flips the local flag and restyles the
 * button. OnModelUpdated sets the title, the logo and the star style from the bound Index.
 */
namespace Member.Base.Cells.CollectionCells
{
    #region


    using App.Platform.Forms;
    using App.Platform.Forms.Controls;
    using App.Platform.Forms.Helpers;
    using App.Platform.Ioc;

    using Member.Base.Api.Controllers.Tags;
    using Member.Base.Api.Models.Serialize.WorkoutCategory;
    using Member.Base.Views;

    using Xamarin.Forms;

    #endregion

    [Provides(typeof(CollectionWorkoutCategoryCell))]
    public class CollectionWorkoutCategoryCell : CollectionViewCell
    {
        protected LoadingStackLayout LoadingLayout { get; set; }

        protected Button StarButton { get; set; }

        protected Grid LayoutCell;

        protected Image WorkoutCategoryImage;

        private EscapeTitleLabel _title;

        protected override void SetupUI()
        {
            base.SetupUI();

            this.StarButton = new Button
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Command = new Command(StarButtonClick),
            };


            // The star button sits inside the loading layout, which the click handler waits on
            // while the request runs.
            this.LoadingLayout = new LoadingStackLayout { Children = { this.StarButton } };
            this.LoadingLayout.SetStyleClass("CollectionWorkoutCategoryCellLoadingLayout");

            this.LayoutCell = new Grid();
            this.LayoutCell.SetStyleClass("CollectionWorkoutCategoryCellContent");

            this.WorkoutCategoryImage = new Image();
            this.WorkoutCategoryImage.SetStyleClass("CollectionWorkoutCategoryCellImage");

            this._title = new EscapeTitleLabel();

            this.LayoutCell.Children.Add(this.WorkoutCategoryImage);
            this.LayoutCell.Children.Add(this._title);
            this.LayoutCell.Children.Add(this.LoadingLayout);

           this.Content = this.LayoutCell;
        }

        protected override void OnModelUpdated(object model)
        {
            if (model is Index workoutCategory)
            {
                this._title.Text = workoutCategory.Name;
                // An empty LogoUrl gives an empty source instead of building a Uri, since the Uri
                // constructor throws on an empty string.
                this.WorkoutCategoryImage.Source = string.IsNullOrEmpty(workoutCategory.LogoUrl) ? string.Empty : ImageSource.FromUri(new System.Uri(workoutCategory.LogoUrl));
                this.UpdateStyles(workoutCategory);
            }
        }

        private async void StarButtonClick()
        {
            if (this.Model is Index workoutCategory)
            {
                var starsController = new StarsController();

                // The request asks for the target state, so an unstarred category sends true.
                var result = await this.LoadingLayout.WaitFor(starsController.StarWorkoutCategory(workoutCategory.Id, !workoutCategory.Starred));

                // On failure the flag and the button style stay as they were.
                if (result.IsSuccessStatusCode)
                {
                    workoutCategory.Starred = !workoutCategory.Starred;
                    UpdateStyles(workoutCategory);
                }
            }
        }

        private void UpdateStyles(Index workoutCategory)
        {
            // Does nothing until SetupUI has created the button.
            this.StarButton?.SetStyleClass(workoutCategory.Starred ? "CollectionViewButtonStarred" : "CollectionViewButtonUnStarred");
        }
    }
}
