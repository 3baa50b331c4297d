/*
 * Shows a stack layout holding one centred label with the localized home-page empty-state text,
 * styled through the NothingToShowViewLabel style class.
 */
using App.Platform.Ioc;
using Brasalia.Core;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class NothingToShowView : StackLayout
    {
        public Label Label { get; }

        public NothingToShowView()
        {
            Label = new Label
            {
                StyleClass = new[] { "NothingToShowViewLabel" },
                Text = Resolver.Resolve<Localization>().HomePage.NothingToShow,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Children.Add(Label);
        }
    }
}
