/*
 * Builds a vertically centred stack with a localized load-failure message above a localized retry
 * button. The button gets no command or handler here, so the code that uses this view attaches the
 * retry action to the public Button.
 */
using App.Platform.Ioc;
using Brasalia.Core;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class PageLoadFailedView : StackLayout
    {
        public Label Label { get; set; }

        public Button Button { get; set; }

        public PageLoadFailedView()
        {
            VerticalOptions = LayoutOptions.CenterAndExpand;

            var localization = Resolver.Resolve<Localization>();

            Label = new Label { Text = localization.MenuPage.FailedLoadData, HorizontalTextAlignment = TextAlignment.Center };
            Button = new Button { Text = localization.MenuPage.Retry };

            Children.Add(Label);
            Children.Add(Button);
        }
    }
}
