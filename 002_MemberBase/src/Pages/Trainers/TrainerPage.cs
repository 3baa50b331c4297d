/*
 * Shows one trainer's profile. A cover image runs across the top, and a round profile image is
 * centred on the cover's lower edge. Below them come feedback and booking buttons, a scrollable
 * name, biography and qualifications section, and a service packages button. SetupControls creates
 * the controls, SetupLayout places them with relative constraints, LoadPageAsync fetches the
 * trainer by ModelId into Model, and OnPageLoaded copies Model into the labels and binds both
 * images to it. The three navigation lambdas read the Model property when they are invoked, not
 * when the buttons are built.
 */
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Commands;
using Member.Base.Pages.Feedback;
using Member.Base.Pages.Services;
using Member.Base.Pages.ServicePackage;
using Member.Base.Services;
using Member.Base.Views;
using System;
using Xamarin.Forms;
using App.Platform;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Ioc = App.Platform.Ioc;
using App.Platform.Forms.Helpers;
using System.Threading.Tasks;

namespace Member.Base.Pages.Trainers
{
    [Ioc.XamlRef("TrainerPage"), Ioc.Provides(typeof(TrainerPage))]
    public class TrainerPage : AsyncContentPage
    {
        public PickImageControl CoverImage { get; set; }
        public PickImageControl ProfileImage { get; set; }
        public StackLayout ProfileImageBorder { get; set; }
        public RobLabeledRoundButton FeedbackButton {get;set;}
        public RobLabeledRoundButton BookButton {get;set;}
        public Label NameLabel { get; set; }
        public Label BiographyTitleLabel { get; set; }
        public Label BiographyLabel { get; set; }
        public Label QualificationsTitleLabel { get; set; }
        public Label QualificationsLabel { get; set; }
        public Button ServicePackagesButton { get; set; }
        public long ModelId {get;set;}
        public Api.Models.Serialize.Trainer.Index ModelIndex {get;set;}
        public Show Model {get;set;}                

        protected override void SetupControls()
        {
            base.SetupControls();
            
            // Both images are display-only (Enabled = false). The cover's placeholder is the
            // club's default trainer cover URL from runtime settings, and the image shows the
            // model's CoverPhoto once its BindingContext is set.
            CoverImage = new PickImageControl(this, false, x => Constraint.RelativeToParent(parent => parent.Width - x - 5), x => Constraint.RelativeToParent(parent => parent.Height - x - 5))
            {
                Placeholder = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings.TrainerDefaultCoverWallUrl,
                Enabled = false
            };
            CoverImage.SetBinding(PickImageControl.AttachmentProperty, "CoverPhoto");
            
            // The two factories turn a size x into constraints relative to the parent: here half
            // of (Width - x) and Height - x. The cover's pair uses Width - x - 5 and Height - x -
            // 5 instead.
            ProfileImage = new PickImageControl(this, true, x => Constraint.RelativeToParent(parent => (0.5 * (parent.Width - x))), x => Constraint.RelativeToParent(parent => parent.Height - x))
            {
                Placeholder = "trainer_profile_image_placeholder",
                Enabled = false
            };
            // Binds to the Image property of the BindingContext, which OnPageLoaded sets to Model.
            ProfileImage.SetBinding(PickImageControl.AttachmentProperty, "Image");

            // SetupLayout draws this behind ProfileImage, 4 units larger on every side, so it
            // surrounds the image as a frame.
            ProfileImageBorder = new StackLayout{ClassId = "ProfileImageBorder"};

            FeedbackButton = new RobLabeledRoundButton("M", Localization.TrainerPage.FeedbackButton){
                ClassId = "Message",
                Command = new PushNavigationCommand<FeedbackPage>(Navigation, (page) => {
                    page.Trainer = Model;
                })
            };

            BookButton = new RobLabeledRoundButton("B", Localization.TrainerPage.BookButton){
                ClassId = "Book",
                Command = new PushNavigationCommand<TrainerActivitiesPage>(Navigation, (page) => {
                    page.Trainer = Model;
                })
            };

            

            NameLabel = new Label{
                StyleClass = new [] { "RelativeLayoutLabelName" },
                ClassId = "Name"
            };

            BiographyTitleLabel = new Label{ClassId = "Title", Text = Localization.TrainerPage.BiographyTitle};
            NavigableElementHelper.SetStyleClass(BiographyTitleLabel, "TitleLabel");
            BiographyLabel = new Label{ClassId = "Section"};
            NavigableElementHelper.SetStyleClass(BiographyLabel, "BiographyLabel");

            QualificationsTitleLabel = new Label{ClassId = "Title", Text = Localization.TrainerPage.QualificationsTitle};
            NavigableElementHelper.SetStyleClass(QualificationsTitleLabel, "TitleLabel");
            QualificationsLabel = new Label{ClassId = "Section"};
            NavigableElementHelper.SetStyleClass(QualificationsLabel, "BiographyLabel");

            ServicePackagesButton = new Button{
                Text = Localization.TrainerPage.ServicePackagesButton,
                ClassId = "ServicePackages",
                Command = new PushNavigationCommand<TrainerServicePackagesPage>(Navigation, (page) => {
                    page.Trainer = Model;
                })
            };
        }

        /// <summary>
        /// Stacks, from top to bottom, the feedback and book buttons in one container, a scroll
        /// view holding the info section, and the service packages button. SetupLayout places this
        /// stack below the cover. Because the method is virtual, a subclass can return a different
        /// lower section.
        /// </summary>
        protected virtual StackLayout SetupBottomLayout()
        {
            var stackLayout = new StackLayout();
            stackLayout.Children.Add(new StackLayout{
                ClassId = "RobButtons",
                Children = {
                    FeedbackButton,
                    BookButton
                }
            });
            stackLayout.Children.Add(new ScrollView{
                Content = GetInfoSection()
            });
            stackLayout.Children.Add(ServicePackagesButton);
            return stackLayout;
        }

        protected StackLayout GetInfoSection()
        {
            var stackLayout = new StackLayout{
                StyleClass = new [] { "RelativeLayoutScrollViewStackLayout" },
                ClassId = "InfoSection"
            };
            stackLayout.Children.Add(NameLabel);
            stackLayout.Children.Add(BiographyTitleLabel);
            stackLayout.Children.Add(BiographyLabel);
            stackLayout.Children.Add(QualificationsTitleLabel);
            stackLayout.Children.Add(QualificationsLabel);
            return stackLayout;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            var bottomLayout = SetupBottomLayout();

            var relativeLayout = new RelativeLayout();
            // The cover keeps a 16:9 ratio: on a page 360 wide it is 360 by 202.5.
            relativeLayout.Children.Add(CoverImage,
                parent => 0,
                parent => 0,
                parent => parent.Width,
                parent => parent.Width/16*9);

            var borderWidth = 4;
            // On tablets the lower section starts 25 units below the cover; on other idioms it
            // starts at the cover's edge. It fills the rest of the height: on a 360 by 640 phone
            // page that is 640 - 202.5 - 0 = 437.5.
            var stackMargin = Device.Idiom == TargetIdiom.Tablet ? 25 : 0;
            relativeLayout.Children.Add(bottomLayout,
                parent => 0,
                parent => parent.Width/16*9 + stackMargin,
                parent => parent.Width,
                parent => parent.Height - parent.Width/16*9 - stackMargin);

            // The profile image is a third of the page width on phones and a fifth on tablets. On
            // a phone 360 wide it is 120 square at x = (360 - 120) / 2 = 120 and y = 202.5 - 60 =
            // 142.5, so its centre sits on the cover's bottom edge. The border is then 128 square
            // at (116, 138.5).
            var delimiter = Device.Idiom == TargetIdiom.Tablet ? 5 : 3;
            Func<RelativeLayout, double> profileImageSizeGetter = p => (p.Width / delimiter);
            relativeLayout.Children.Add(ProfileImageBorder,
                parent => (parent.Width - profileImageSizeGetter(parent))/2 - borderWidth,
                parent => (parent.Width/16*9 - profileImageSizeGetter(parent)/2) - borderWidth,
                parent => profileImageSizeGetter(parent) + 2*borderWidth,
                parent => profileImageSizeGetter(parent) + 2*borderWidth);
                
            // Added after the border, so the image is drawn on top of it.
            relativeLayout.Children.Add(ProfileImage,
                parent => (parent.Width - profileImageSizeGetter(parent))/2,
                parent => (parent.Width/16*9 - profileImageSizeGetter(parent)/2),
                parent => profileImageSizeGetter(parent),
                parent => profileImageSizeGetter(parent));

            Content = relativeLayout;
        }

        protected override async Task LoadPageAsync()
        {
            // Model stays as it was when the status is not Completed, and OnPageLoaded reads Model.Name
            // without a null check.
            Api.Models.Trainers.Show.Response TrainerResponse = await(new TrainersController()).ShowAsync(ModelId);
            if(TrainerResponse.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
            {
                Model = TrainerResponse.Trainer;
            }
        }

        protected override void OnPageLoaded()
        {         
            NameLabel.Text = Model.Name;

            // Each title and its section are hidden together when the text is null or empty. The
            // displayed text has HTML entities expanded, with null first replaced by an empty
            // string.
            BiographyTitleLabel.IsVisible = !String.IsNullOrEmpty(Model.Bio);
            BiographyLabel.IsVisible = !String.IsNullOrEmpty(Model.Bio);
            BiographyLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Bio ?? "");

            QualificationsTitleLabel.IsVisible = !String.IsNullOrEmpty(Model.Qualifications);
            QualificationsLabel.IsVisible = !String.IsNullOrEmpty(Model.Qualifications);
            QualificationsLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Qualifications ?? "");

            // Setting the binding context last lets both images resolve the Image and CoverPhoto
            // bindings made in SetupControls.
            ProfileImage.BindingContext  = Model;
            CoverImage.BindingContext                = Model;
        }
    }
}
