/*
 * List row showing an announcement category's title beside the base class's arrow image, without
 * style classes.
 */
using System;
using Xamarin.Forms;

using App.Platform.Forms;
using App.Platform.Ioc;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(AnnouncementCategoryCell))]
    public class AnnouncementCategoryCell : ViewCell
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
            var announcementCategory = model as Api.Models.Serialize.AnnouncementCategory.Index;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(announcementCategory.Title);
            // The view's StyleId is set to the raw title, so each row's view can be identified by
            // its category even when the label text has been upper-cased.
            View.StyleId = announcementCategory.Title;
        }
    }
}
