/*
 * The settable Command lets the page decide what a tap does; the cell only forwards the tap.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Table row with a caption and an arrow; a tap runs Command.
    /// </summary>
    public class CommandCell : ViewCell
    {
        public ICommand Command { get; set; }

        public string Label
        {
            get => NameLabel.Text;
            set => NameLabel.Text = value;
        }

        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "CommandCellStackLayoutLabel" } };

            // The gesture's command reads the Command property at tap time, not when it is built,
            // so Command can be set or changed after SetupUI; a null Command makes the tap do
            // nothing.
            View = new StackLayout
            {
                StyleClass = new[] { "CommandCellStackLayout" },
                Orientation = StackOrientation.Horizontal,
                Children = { NameLabel, GetArrowImage() },
                GestureRecognizers = { new TapGestureRecognizer { Command = new Command(() => Command?.Execute(null)) } }
            };
        }
    }
}
