/*
 * Builds a list row with a title over an optional detail line, beside a switch, and binds each
 * part to the property path of the row's binding context that the constructor is given. The
 * constructor only binds controls that SetupUI creates, so those controls must already exist when
 * its body runs.
 */
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// List cell with a title, an optional detail line and a switch, each bound to the property of
    /// the item that the constructor names; a null name leaves that part unbound.
    /// </summary>
    public class SwitchCell : ViewCell
    {
        public Label DetailLabel { get; set; }

        public ExtendedSwitch Switch { get; set; }

        public SwitchCell(string titlePath, string isToggledPath, string detailPath, string isEnabledPath)
        {
            if (titlePath != null)
                NameLabel.SetBinding(Label.TextProperty, titlePath);
            // TwoWay, so flipping the switch writes the new value back to the item's property as
            // well as showing it.
            if (isToggledPath != null)
                Switch.SetBinding(Xamarin.Forms.Switch.IsToggledProperty, isToggledPath, BindingMode.TwoWay);
            if (detailPath != null)
                DetailLabel.SetBinding(Label.TextProperty, detailPath);
            // Only the switch is enabled or disabled by this binding; the labels stay as they are.
            if (isEnabledPath != null)
                Switch.SetBinding(VisualElement.IsEnabledProperty, isEnabledPath);

            // A row without a detail path hides the empty label, so the title keeps the text
            // column to itself.
            DetailLabel.IsVisible = detailPath != null;
        }

        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "SwitchCellStackLayoutLabel" } };
            DetailLabel = new Label { StyleClass = new[] { "SwitchCellStackLayoutDetailLabel" } };
            Switch = new ExtendedSwitch { HorizontalOptions = LayoutOptions.EndAndExpand };

            View = new StackLayout
            {
                StyleClass = new[] { "SwitchCellStackLayout" },
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout { Children = { NameLabel, DetailLabel } },
                    Switch
                }
            };
        }
    }
}
