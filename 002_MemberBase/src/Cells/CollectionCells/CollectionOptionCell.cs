/*
 * Shows a selectable option as a title stacked over a description. The constructor builds and
 * styles the layout, SetBindings binds both labels to properties under the bound object's Option
 * member, and OnModelUpdated adds or removes the selected style classes based on the model's
 * Selected flag.
 */
namespace Member.Base.Cells.CollectionCells
{
    #region

    using System;

    using App.Platform.Forms;
    using App.Platform.Ioc;
    using App.Platform.Utils;

    using Xamarin.Forms;
    using App.Platform.Forms.Helpers;

    #endregion

    [Provides(typeof(CollectionOptionCell))]
    public class CollectionOptionCell : CollectionViewCell
    {
        public Label TitleLabel;

        public Label DescriptionLabel;

        public CollectionOptionCell()
        {
            this.TitleLabel = new Label();
            this.DescriptionLabel = new Label();

            this.Content = new StackLayout
                               {
                                   Children = { this.TitleLabel, this.DescriptionLabel }
                               };

            this.TitleLabel.SetStyleClass("OptionCellStackLayoutLabel");
            this.DescriptionLabel.SetStyleClass("OptionCellStackLayoutLabel");
            this.Content.SetStyleClass("OptionCellStackLayout");
        }

        /// <summary>
        /// Expects at least two names: the first is the title property and the second the
        /// description property. An empty or null second name hides the description label instead
        /// of binding it.
        /// </summary>
        public override void SetBindings(params string[] propNameBindings)
        {
            base.SetBindings(propNameBindings);

            var titleBinding = propNameBindings[0];
            var descriptionBinding = propNameBindings[1];

            // The path gets an "Option." prefix, so the name "Title" binds to Option.Title on the
            // binding context.
            this.TitleLabel.SetBinding(Label.TextProperty, $"Option.{titleBinding}");

            if (!String.IsNullOrEmpty(descriptionBinding))
            {
                this.DescriptionLabel.SetBinding(Label.TextProperty, $"Option.{descriptionBinding}");
            }
            else
            {
                this.DescriptionLabel.IsVisible = false;
            }
        }

        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            if (model == null) return;

            // Selected is read by name and unboxed, so the model must expose a bool Selected
            // property or the cast throws.
            var isSelected = (bool) Kvc.GetPropertyValue(model, "Selected");

            // Classes are added or removed on every update, so a reused cell loses the selected
            // look when it is shown for an unselected model.
            if (isSelected)
            {
                this.TitleLabel.AddStyleClass("OptionCellSelectedStackLayoutLabel");
                this.DescriptionLabel.AddStyleClass("OptionCellSelectedStackLayoutLabel");
                this.Content.AddStyleClass("OptionCellSelectedStackLayout");
            }
            else
            {
                this.TitleLabel.DeleteStyleClass("OptionCellSelectedStackLayoutLabel");
                this.DescriptionLabel.DeleteStyleClass("OptionCellSelectedStackLayoutLabel");
                this.Content.DeleteStyleClass("OptionCellSelectedStackLayout");
            }
        }
    }
}
