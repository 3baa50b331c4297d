using System.Windows.Input;
using Xamarin.Forms;

namespace Member.Base.Views
{
    /// <summary>
    /// Bottom toolbar with a button at each end and a title between them; a button shows only when
    /// it is given a command.
    /// </summary>
    public class BottomToolbar : BaseBottomToolbar
    {
        public Button LeftButton { get; }

        public Label TitleLabel { get; }

        public Button RightButton { get; }

        public BottomToolbar() : this(null, null)
        {
        }

        public BottomToolbar(ICommand leftCommand, ICommand rightCommand)
        {
            LeftButton = new Button { ClassId = "Left", Command = leftCommand, IsVisible = leftCommand != null };
            TitleLabel = new Label { ClassId = "Title", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center };
            RightButton = new Button { ClassId = "Right", Command = rightCommand, IsVisible = rightCommand != null };

            Children.Add(LeftButton);
            Children.Add(TitleLabel);
            Children.Add(RightButton);
        }

        public override string Title
        {
            get => TitleLabel.Text;
            set => TitleLabel.Text = value;
        }
    }
}
