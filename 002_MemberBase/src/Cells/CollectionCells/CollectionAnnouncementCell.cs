/*
 * Displays an announcement as a collection cell: a grid holding a thumbnail image and a title
 * label, filled from an Index model's Name and ThumbnailUrl. This class never assigns StarButton
 * or LoadingLayout, so UpdateStyles has an effect only when a subclass creates StarButton.
 * StarButtonClick is an empty virtual method that subclasses can override.
 */
using System;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using Member.Base.Api;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Views;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Announcement.Index;

namespace Member.Base.Cells.CollectionCells
{
    [Provides(typeof(CollectionAnnouncementCell))]
    public class CollectionAnnouncementCell : CollectionViewCell
    {
        protected Grid LayoutCell;
        protected Label Title;

        protected Image AnnouncementImage { get; set; }
        protected LoadingStackLayout LoadingLayout { get; set; }
        protected Button StarButton { get; set; }

        protected override void SetupUI()
        {
            LayoutCell = new Grid();
            LayoutCell.SetStyleClass("CollectionAnnouncementCellContent");

            // Both children sit in the grid's first cell, and the 10-unit left padding insets the
            // title text from the cell's left edge.
            Title = new Label
            {
                Padding = new Thickness(10, 0, 0, 0)
            };
            Title.SetStyleClass("CollectionAnnouncementCellTitle");

            AnnouncementImage = new Image();
            AnnouncementImage.SetStyleClass("CollectionAnnouncementCellImage");


            LayoutCell.Children.Add(AnnouncementImage);
            LayoutCell.Children.Add(Title);

            Content = LayoutCell;
        }

        protected override void OnModelUpdated(object model)
        {
            var announcement = model as Index;
            if (announcement != null)
            {
                Title.Text = announcement.Name;
                // A null or empty ThumbnailUrl clears the image. Any other value must be an
                // absolute URL, or new Uri throws.
                AnnouncementImage.Source = string.IsNullOrEmpty(announcement.ThumbnailUrl) ? string.Empty : ImageSource.FromUri(new Uri(announcement.ThumbnailUrl));
            }
        }

        protected virtual void StarButtonClick()
        {
        }

        protected void UpdateStyles(Index announcement)
        {
            if (StarButton != null)
            {
                StarButton.SetStyleClass(announcement.Starred ? "CollectionViewButtonStarred" : "CollectionViewButtonUnStarred");
            }
        }
    }
}
