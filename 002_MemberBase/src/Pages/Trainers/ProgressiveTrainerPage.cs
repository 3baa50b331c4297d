using System;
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
            RelativeLayout layout = new RelativeLayout();

            NameLabel.StyleClass = new[] { "RelativeLayoutLabelName", "ProgressiveBold" };
            NameLabel.ClassId += " ProgressiveBold";

            StackLayout infoSection = GetInfoSection();
            // Index 1 puts the separator right after the name.
            infoSection.Children.Insert(1, new ContentView { StyleClass = new[] { "Separator" }, ClassId = "Separator", StyleId = "Separator" });
            infoSection.Children.Add(ServicePackagesButton);

            // The photos are laid out again here, without their pick buttons.
            CoverImage.Children.Remove(CoverImage.PhotoImage);
            layout.Children.Add
            (
                CoverImage,
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.Constant(0),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9)
            );

            int stackMargin = Device.Idiom is TargetIdiom.Tablet ? 25 : 0;
            int bottomLayoutHeight = 80;
            layout.Children.Add
            (
                new ScrollView { Content = infoSection },
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9 + stackMargin + p.Width / 6),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.RelativeToParent(p => p.Height - p.Width / 16 * 9 - stackMargin - bottomLayoutHeight - p.Width / 6)
            );

            // The portrait is a third of the width on phones and a fifth on tablets, centred on
            // the cover's lower edge.
            int delimiter = Device.Idiom is TargetIdiom.Tablet ? 5 : 3;
            Func<RelativeLayout, double> profileImageSizeGetter = p => p.Width / delimiter;

            ProfileImage.Children.Remove(ProfileImage.PhotoImage);
            layout.Children.Add
            (
                ProfileImage,
                xConstraint: Constraint.RelativeToParent(p => (p.Width - profileImageSizeGetter(p)) / 2),
                yConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9 - profileImageSizeGetter(p) / 2),
                widthConstraint: Constraint.RelativeToParent(profileImageSizeGetter),
                heightConstraint: Constraint.RelativeToParent(profileImageSizeGetter)
            );

            ButtonsLayout = new LoadingStackLayout
            {
                StyleClass = new[] { "ProgressiveBottomStackLayout" },
                ClassId = "ProgressiveBottomLayout",
                Orientation = StackOrientation.Horizontal
            };
            ButtonsLayout.Children.Add(FeedbackButton);
            ButtonsLayout.Children.Add(BookButton);
            layout.Children.Add
            (
                ButtonsLayout,
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.RelativeToParent(p => p.Height - bottomLayoutHeight),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.Constant(bottomLayoutHeight)
            );

            Content = layout;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            NameLabel.Text = UIConfig.ToUpperIfConfigured(NameLabel.Text);
        }
    }
}
