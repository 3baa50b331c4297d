/*
 * Displays a tag as an image with its escaped title on top. Both views share the same grid cell,
 * and the title is added last so it draws over the image. OnModelUpdated fills them only when the
 * model is a Tag Index itself.
 */
namespace Member.Base.Cells.CollectionCells
{
    #region

    using App.Platform.Forms;
    using App.Platform.Forms.Helpers;
    using App.Platform.Ioc;

    using Member.Base.Api.Models.Serialize.Tag;
    using Member.Base.Views;

    using Xamarin.Forms;

    #endregion

    [Provides(typeof(CollectionTagCell))]
    public class CollectionTagCell : CollectionViewCell
    {
        protected Grid LayoutCell;

        protected Image TagImage;

        private EscapeTitleLabel _title;

        protected override void SetupUI()
        {
            this.LayoutCell = new Grid();
            this.LayoutCell.SetStyleClass("CollectionTagCellContent");

            this.TagImage = new Image();
            this.TagImage.SetStyleClass("CollectionTagCellTagImage");

            this._title = new EscapeTitleLabel();

            this.LayoutCell.Children.Add(this.TagImage);
            this.LayoutCell.Children.Add(this._title);

            this.Content = this.LayoutCell;
        }

        protected override void OnModelUpdated(object model)
        {
            // Any other model, including a wrapped one, leaves the previous title and image in
            // place.
            if (model is Index tag)
            {
                this._title.Text = tag.Name;
                this.TagImage.Source = tag.TagImageUrl;             
            }
        }
    }
}
