using App.Platform.Forms.Controls;
using Xamarin.Forms;

namespace Member.Base.Pages.Trainers
{
    /// <summary>
    /// Variant layout: the cover in a 16:9 slot with the portrait on its lower edge, the
    /// trainer's details below and the message and book buttons in the bottom bar.
    /// </summary>
    public class ProgressiveTrainerPage : TrainerPage
    {
        public LoadingStackLayout ButtonsLayout { get; set; }

        protected override void SetupLayout()
        {
            NameLabel.StyleClass = new[] { "RelativeLayoutLabelName", "ProgressiveBold" };
            NameLabel.ClassId += " ProgressiveBold";

            StackLayout infoSection = GetInfoSection();
            // Index 1 puts the separator right after the name.
            infoSection.Children.Insert(1, new ContentView { StyleClass = new[] { "Separator" }, ClassId = "Separator", StyleId = "Separator" });
            infoSection.Children.Add(ServicePackagesButton);

            ButtonsLayout = new LoadingStackLayout
            {
                StyleClass = new[] { "ProgressiveBottomStackLayout" },
                ClassId = "ProgressiveBottomLayout",
                Orientation = StackOrientation.Horizontal
            };
            ButtonsLayout.Children.Add(FeedbackButton);
            ButtonsLayout.Children.Add(BookButton);

            Content = ProgressiveBookingTrainerPage.ProgressiveLayout(CoverImage, ProfileImage, infoSection, ButtonsLayout);
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            NameLabel.Text = UIConfig.ToUpperIfConfigured(NameLabel.Text);
        }
    }
}
