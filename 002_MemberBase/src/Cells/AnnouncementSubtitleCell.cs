/*
 * Announcement row that shows the announcement's subtitle, rather than its name, beside the base
 * class's arrow image.
 */
using System;
using App.Platform.Forms;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Announcement.Index;
using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Announcement;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(AnnouncementSubtitleCell))]
    public class AnnouncementSubtitleCell : ViewCell
    {
        protected override void SetupUI()
        {
            NameLabel = new Label();

            StackLayout stack = new StackLayout();
            stack.Children.Add(NameLabel);
            stack.Children.Add(GetArrowImage());

            View = stack;
        }

        protected override void OnModelUpdated(object model)
        {
            // Expects an announcement Index; SubTitle passes through UIConfig.ToUpperIfConfigured,
            // and this cell has no star button or styling.
            var announcement = model as Index;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(announcement.SubTitle);
        }
    }

}
