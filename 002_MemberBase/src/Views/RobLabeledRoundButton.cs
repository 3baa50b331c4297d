/*
 * Lays out a short text inside an inner stack tagged Circle, above a longer description label. As
 * a CommandStackLayout it can carry a command. The ClassId values Short, Description and Circle
 * mark the three parts.
 */
using App.Platform.Forms;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class RobLabeledRoundButton : CommandStackLayout
    {
        public Label ShortLabel { get; set; }

        public Label DescriptionLabel { get; set; }

        public RobLabeledRoundButton(string shortText, string descriptionText)
        {
            ShortLabel = new Label { ClassId = "Short", Text = shortText };
            DescriptionLabel = new Label { ClassId = "Description", Text = descriptionText };

            Children.Add(new StackLayout
            {
                ClassId = "Circle",
                Children = { ShortLabel },
            });
            Children.Add(DescriptionLabel);
        }
    }
}
