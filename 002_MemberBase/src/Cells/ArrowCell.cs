/*
 * Label-plus-arrow row whose text comes from data binding instead of a model update; the UI is
 * built in the constructor rather than in SetupUI.
 */
using Xamarin.Forms;

using App.Platform.Forms;
using App.Platform.Ioc;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(ArrowCell))]
    public class ArrowCell : ViewCell
    {
        public ArrowCell()
        {
            NameLabel = new Label { StyleClass = new[] { "ArrowCellStackLayoutLabel" } };

            StackLayout stack = new StackLayout { StyleClass = new[] { "ArrowCellStackLayout" } };
            stack.Children.Add(NameLabel);
            stack.Children.Add(GetArrowImage());

            View = stack;
        }

        public override void SetBindings(params string[] propNameBindings)
        {
            // Binds the label text to the first property name only, so at least one name must be
            // passed.
            NameLabel.SetBinding(Label.TextProperty, propNameBindings[0]);
        }
    }
}
