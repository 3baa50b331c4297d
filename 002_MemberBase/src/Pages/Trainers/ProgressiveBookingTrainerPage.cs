using Member.Base.Api.Models;
using Member.Base.Services;
using App.Platform.Ioc;
using System;
using App.Platform.Forms.Controls;
using Xamarin.Forms;

namespace Member.Base.Pages.Trainers
{
    public class ProgressiveBookingTrainerPage : BookingTrainerPage
    {
        protected virtual bool IsBookButtonEnabled => true;

        protected override void SetupLayout()
        {
            RelativeLayout layout = new RelativeLayout();

            StackLayout infoSection = GetInfoSection();
            // Index 1 puts the separator after the first child of the info section.
            infoSection.Children.Insert(1, new ContentView {StyleClass = new[] {"Separator"}, ClassId = "Separator", StyleId = "Separator"});
            BiographyTitleLabel.Text = $"\n{BiographyTitleLabel.Text}\n";
            QualificationsTitleLabel.Text = $"\n{QualificationsTitleLabel.Text}\n";

            // The photo is removed so it is not drawn inside the cover view, which is laid out
            // again here.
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
                new ScrollView {Content = infoSection},
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9 + stackMargin + p.Width / 6),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.RelativeToParent(p => p.Height - p.Width / 16 * 9 - stackMargin - bottomLayoutHeight - p.Width / 6)
            );

            int delimiter = Device.Idiom is TargetIdiom.Tablet ? 5 : 3;
            // The portrait is a third of the width on phones and a fifth on tablets, for example
            // 120 on a 360 wide phone.
            Func<RelativeLayout, double> profileImageSizeGetter = p => p.Width / delimiter;

            ProfileImage.Children.Remove(ProfileImage.PhotoImage);
            layout.Children.Add
            (
                view: ProfileImage,
                xConstraint: Constraint.RelativeToParent(p => (p.Width - profileImageSizeGetter(p)) / 2),
                yConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9 - profileImageSizeGetter(p) / 2),
                widthConstraint: Constraint.RelativeToParent(profileImageSizeGetter),
                heightConstraint: Constraint.RelativeToParent(profileImageSizeGetter)
            );

            ButtonsLayout = new LoadingStackLayout {StyleClass = new[] {"ProgressiveBottomStackLayout"}, ClassId = "ProgressiveBottomLayout"};
            ButtonsLayout.Children.Add(BookButton);
            layout.Children.Add
            (
                ButtonsLayout,
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.RelativeToParent(p => p.Height - bottomLayoutHeight),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.Constant(bottomLayoutHeight)
            );
            // Hiding the bar keeps its 80-high space reserved, so the info section does not grow.
            if (!IsBookButtonEnabled)
                ButtonsLayout.IsVisible = false;

            Content = layout;
        }

        public override void UpdateView()
        {
            base.UpdateView();
            BookButton.Text = Localization.TrainerPage.BookButton.ToUpper();
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            NameLabel.Text = UIConfig.ToUpperIfConfigured(NameLabel.Text);
            
            NameLabel.StyleClass = new[] {"RelativeLayoutLabelName", "ProgressiveBold"};
            NameLabel.ClassId += " ProgressiveBold";
        }
    }
}
