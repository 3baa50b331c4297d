/*
 * Lays out the trainer booking page with a cover image, an overlapping round portrait, a scrolling
 * info section and a bottom button bar. SetupLayout adjusts the inherited info section and labels,
 * wraps BookButton in a new LoadingStackLayout, and passes everything to ProgressiveLayout. That
 * method sizes every piece from the parent's width and height through RelativeLayout constraints.
 * UpdateView and OnPageLoaded then restyle the button and name texts.
 */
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
        /// <summary>
        /// Subclasses return false to hide the whole button bar, not just disable the button.
        /// </summary>
        protected virtual bool IsBookButtonEnabled => true;

        protected override void SetupLayout()
        {
            StackLayout infoSection = GetInfoSection();
            // The separator goes in at index 1, right after the first child of the info section.
            infoSection.Children.Insert(1, new ContentView {StyleClass = new[] {"Separator"}, ClassId = "Separator", StyleId = "Separator"});
            // A blank line is added above and below each section title.
            BiographyTitleLabel.Text = $"\n{BiographyTitleLabel.Text}\n";
            QualificationsTitleLabel.Text = $"\n{QualificationsTitleLabel.Text}\n";

            ButtonsLayout = new LoadingStackLayout {StyleClass = new[] {"ProgressiveBottomStackLayout"}, ClassId = "ProgressiveBottomLayout"};
            ButtonsLayout.Children.Add(BookButton);
            if (!IsBookButtonEnabled)
                ButtonsLayout.IsVisible = false;

            Content = ProgressiveLayout(CoverImage, ProfileImage, infoSection, ButtonsLayout);
        }

        /// <summary>
        /// The progressive trainer layout: the cover in a 16:9 slot with the portrait on its lower
        /// edge, the info section scrolling below them and the buttons in an 80-high bottom bar.
        /// </summary>
        internal static RelativeLayout ProgressiveLayout(Views.PickImageControl coverImage, Views.PickImageControl profileImage, StackLayout infoSection, View buttonsLayout)
        {
            RelativeLayout layout = new RelativeLayout();

            // The PhotoImage child is removed from both image controls before they are placed.
            coverImage.Children.Remove(coverImage.PhotoImage);
            layout.Children.Add
            (
                coverImage,
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.Constant(0),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9)
            );
            // On a tablet the info section starts 25 units lower.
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

            // The portrait is a third of the width on a phone and a fifth on a tablet.
            int delimiter = Device.Idiom is TargetIdiom.Tablet ? 5 : 3;
            Func<RelativeLayout, double> profileImageSizeGetter = p => p.Width / delimiter;

            profileImage.Children.Remove(profileImage.PhotoImage);
            layout.Children.Add
            (
                view: profileImage,
                xConstraint: Constraint.RelativeToParent(p => (p.Width - profileImageSizeGetter(p)) / 2),
                yConstraint: Constraint.RelativeToParent(p => p.Width / 16 * 9 - profileImageSizeGetter(p) / 2),
                widthConstraint: Constraint.RelativeToParent(profileImageSizeGetter),
                heightConstraint: Constraint.RelativeToParent(profileImageSizeGetter)
            );

            layout.Children.Add
            (
                buttonsLayout,
                xConstraint: Constraint.Constant(0),
                yConstraint: Constraint.RelativeToParent(p => p.Height - bottomLayoutHeight),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.Constant(bottomLayoutHeight)
            );

            return layout;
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
            // A space keeps the added marker apart from any ClassId that is already set.
            NameLabel.ClassId += " ProgressiveBold";
        }
    }
}
