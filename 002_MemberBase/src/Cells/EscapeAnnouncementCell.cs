using System;
using App.Platform.Forms.Controls;
using Member.Base.Views;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Announcement.Index;

namespace Member.Base.Cells
{
    /// <summary>
    /// Announcement cell in the Escape look: the thumbnail behind the title, with the star on top.
    /// </summary>
    public class EscapeAnnouncementCell : AnnouncementCell
    {
        public Image ThumbnailImage { get; set; }

        protected override void SetupUI()
        {
            NameLabel = new EscapeTitleLabel();
            StarButton = new Button { Command = new Command(StarButtonClick) };
            LoadingLayout = new LoadingStackLayout { Children = { StarButton } };
            ThumbnailImage = new Image { StyleClass = new[] { "EscapeCellImage" } };

            // The grid's single cell holds all three, drawn in this order.
            View = new Grid
            {
                StyleClass = new[] { "EscapeCell" },
                Children = { ThumbnailImage, NameLabel, LoadingLayout }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            // Reset when there is no thumbnail, so a reused cell shows no stale picture.
            var announcement = model as Index;
            ThumbnailImage.Source = string.IsNullOrEmpty(announcement.ThumbnailUrl) ? null : ImageSource.FromUri(new Uri(announcement.ThumbnailUrl));
        }
    }
}
