/*
 * Shows a trainer row in three grid columns: a round photo, the name, and the arrow image supplied
 * by the base class. OnModelUpdated sets the name and chooses a photo source when the model is a
 * Trainer Index.
 */
namespace Member.Base.Cells.CollectionCells
{
    #region

    using App.Platform.Forms;
    using App.Platform.Forms.Controls;
    using App.Platform.Forms.Helpers;
    using App.Platform.Ioc;

    using Member.Base.Api.Models.Serialize.Trainer;

    using Xamarin.Forms;

    using Index = Member.Base.Api.Models.Serialize.Trainer.Index;

    #endregion

    [Provides(typeof(CollectionTrainerCell))]
    public class CollectionTrainerCell : CollectionViewCell
    {
        public CircleImage Image;

        public ExtendedLabel TitleLabel;

        protected override void SetupUI()
        {
            this.TitleLabel = new ExtendedLabel();
            this.TitleLabel.SetStyleClass("CollectionTrainerCellTitle");

            this.Image = new CircleImage();
            this.Image.SetStyleClass("CollectionTrainerCellImage");

            var grid = new Grid();
            grid.SetStyleClass("CollectionTrainerCellContent");
            grid.Children.Add(this.Image);
            grid.Children.Add(this.TitleLabel, 1, 0);
            grid.Children.Add(base.GetArrowImage(), 2, 0);

            this.Content = grid;
        }

        protected override void OnModelUpdated(object model)
        {
            if (model is Index trainer)
            {
                this.TitleLabel.Text = trainer.Name;
                // A missing Image or Url falls back to the placeholder image name. Otherwise the
                // string must be an absolute URI, because the System.Uri constructor throws on
                // relative or malformed text.
                if (trainer.Image?.Url == null)
                {
                    this.Image.Source = "trainer_profile_image_placeholder";
                }
                else
                {
                    this.Image.Source = new UriImageSource { Uri = new System.Uri(trainer.Image.Url) };
                }
            }
        }
    }
}
