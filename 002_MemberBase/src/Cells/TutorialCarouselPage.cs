/*
 * Provides a tutorial carousel slide whose title and text labels are bound by name to Title and
 * Text on whatever BindingContext the slide receives. Each label sits in its own stack layout, and
 * both stacks sit inside an outer stack.
 */
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Cells
{
    [Provides(typeof(TutorialCarouselPage))]
    public class TutorialCarouselPage : ContentView
    {
        public Label TitleLabel { get; set; }

        public Label TextLabel { get; set; }

        public TutorialCarouselPage()
        {
            TitleLabel = new Label
            {
                ClassId = "Title"
            };
            TextLabel = new Label
            {
                ClassId = "Text"
            };

            // These are string path bindings, so no model type is enforced. A context without
            // these properties leaves the labels without text.
            TitleLabel.SetBinding(Label.TextProperty, "Title");
            TextLabel.SetBinding(Label.TextProperty, "Text");

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        // Each wrapper stack uses the same ClassId as the label it holds, "Title"
                        // or "Text".
                        ClassId = "Title",
                        Children =
                        {
                            TitleLabel
                        }
                    },
                    new StackLayout
                    {
                        ClassId = "Text",
                        Children =
                        {
                            TextLabel
                        }
                    }
                }
            };
        }
    }
}
