/*
 * List row showing an activity category's name next to the base class's arrow image, with style
 * classes on both the label and its stack.
 */
using System;
using App.Platform.Forms;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.ActivityCategory;
using App.Platform.Ioc;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(ActivityCategoryCell))]
    public class ActivityCategoryCell : ViewCell
    {
        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "ActivityCategoryCellStackLayoutLabel" } };

            StackLayout stack = new StackLayout { StyleClass = new[] { "ActivityCategoryCellStackLayout" } };
            stack.Children.Add(NameLabel);
            stack.Children.Add(GetArrowImage());

            View = stack;

        }

        protected override void OnModelUpdated(object model)
        {
            // The model is expected to be an activity category Index; its Name is run through
            // UIConfig.ToUpperIfConfigured before display.
            var ac = model as Api.Models.Serialize.ActivityCategory.Index;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(ac.Name);
        }
    }
}
