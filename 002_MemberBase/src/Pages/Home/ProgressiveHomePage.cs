/*
 * Builds a member home page with cover and profile photos, a welcome greeting, a next-session
 * view, a booking-ban notice and up to two configurable bottom buttons. SetupControls creates the
 * controls and SetupLayout places them in a four-row grid, so SetupLayout must run after
 * SetupControls. LoadPageAsync fetches the profile into Model, caches it in the session and
 * refreshes the ban notice. OnPageLoaded then binds both photos to Model and re-applies the button
 * settings. Picking a new photo calls Save, which sends Model to the profile update and rebinds
 * both photos to the returned user.
 */
using System.Threading.Tasks;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.MobileApplications;
using Member.Base.Api.Models.Profile;
using Member.Base.Api.Models.Serialize.MobileApplicationButton;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Api.Models.Serialize.Profile;
using Member.Base.Commands;
using Member.Base.Pages.Announcement;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.Scan;
using Member.Base.Pages.Services;
using Member.Base.Pages.ServicePackage;
using Member.Base.Pages.Stopwatch;
using Member.Base.Pages.Trainers;
using Member.Base.Pages.Workouts;
using Member.Base.Services;
using Member.Base.Views;
using Xamarin.Forms;
using System.Linq;
using System;
using App.Platform.Forms.Controls;
using System.Windows.Input;
using App.Platform.Providers;
using App.Platform.Ioc;
using App.Platform.Utils;
using static App.Platform.Forms.Helpers.NavigableElementHelper;
using App.Platform.Commands.Navigation;
using PlatformPages = App.Platform.Forms.Pages;
using Member.Base.Api.Models.Serialize.Club;
using Button = Xamarin.Forms.Button;
using SectionButton = Member.Base.Api.Models.Serialize.MobileApplicationSection.Button;
using Index = Member.Base.Api.Models.Serialize.MobileApplicationButton.Index;

namespace Member.Base.Pages.Home
{
    public class ProgressiveHomePage : HomePage
    {
        /// <summary>
        /// When true, the greeting keeps only the first space-separated word of the user's name, so
        /// "Anna Maria Smith" becomes "Anna". It is static and read in SetupControls, so it must be
        /// set before the page is built.
        /// </summary>
        public static bool IsWelcomeNameOnly { get; set; }

        public PickImageControl CoverImage { get; set; }
        public PickImageControl ProfileImage { get; set; }
        public StackLayout BanInfoLayout { get; set; }
        public Label WelcomeLabel { get; set; }

        public Label BanInfoTitleLabel { get; set; }
        public Label BanInfoMessageLabel { get; set; }
        public Button LeftButton { get; set; }
        public Button RightButton { get; set; }
        public ContentView BottomSeparator { get; set; }
        public Grid BottomLayout { get; set; }

        Form model;
        public Form Model { get => model; set => model = value; }

        /// <summary>
        /// Read only when the cover control is created, so changing it later leaves existing pages
        /// unchanged.
        /// </summary>
        public static bool IsCoverPhotoEditable { get; set; } = true;

        protected virtual bool IsScanButtonEnabled { get; }

        public virtual void NextOccurenceLoadingFinished()
        { }

        protected override void SetupControls()
        {
            base.SetupControls();

            // Each lambda turns a size x into a constraint measured from the parent's far edge
            // minus x minus 5; for a parent 400 wide and x of 40, the position is 355.
            CoverImage = new PickImageControl(this, false, x => Constraint.RelativeToParent(parent => parent.Width - x - 5), x => Constraint.RelativeToParent(parent => parent.Height - x - 5))
            {
                Placeholder = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings?.ClientDefaultCoverWallUrl,
                ImageChanged = Save,
                IsEnabled = IsCoverPhotoEditable
            };
            CoverImage.Children.Remove(CoverImage.PhotoImage);
            // The binding reads the control's BindingContext, which is set to Model only in
            // OnPageLoaded and Save, so no photo shows before one of those runs.
            CoverImage.SetBinding(PickImageControl.AttachmentProperty, nameof(Form.CoverPhoto));
            CoverImage.SetStyleClass("CoverImage");

            // These constraints centre the control horizontally and put it at the bottom: for a
            // parent 400 wide and x of 100, the left edge is 0.5 * 300 = 150.
            ProfileImage = new PickImageControl(this, true, x => Constraint.RelativeToParent(parent => 0.5 * (parent.Width - x)), x => Constraint.RelativeToParent(parent => parent.Height - x))
            {
                AutomationId = "ProfileImageId",
                Placeholder = "member_profile_image_placeholder",
                ImageChanged = Save
            };
            ProfileImage.Children.Remove(ProfileImage.PhotoImage);
            ProfileImage.SetBinding(PickImageControl.AttachmentProperty, nameof(Form.Image));
            ProfileImage.SetStyleClass("ProfileImage");

            // This text and command are defaults; SetupBottomButtons replaces them from the app
            // settings, or hides the button.
            LeftButton = new Button()
            {
                Text = Localization.HomePage.BookClass,
                ClassId = "Left",
                StyleClass = new[] { "ProgressiveBottomLayoutButton" },
                Command = new PushNavigationCommand<ClubSchedulePage>(Navigation),
            };

            RightButton = new Button()
            {
                Text = Localization.HomePage.BookPT,
                ClassId = "Left",
                StyleClass = new[] { "ProgressiveBottomLayoutButton" },
                Command = new PushNavigationCommand<TrainersPage>(Navigation),
            };

            BottomSeparator = new ContentView() { StyleClass = new[] { "ProgressiveBottomLayoutContentView" } };

            // The name may be null or blank, in which case it is not split.
            var firstName = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUser?.Name;
            var welcomeText = Localization.HomePage.Welcome;

            // The whitespace check ensures at least one non-empty entry remains after the split,
            // so index 0 always exists.
            if (IsWelcomeNameOnly && !string.IsNullOrWhiteSpace(firstName))
                firstName = firstName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];

            welcomeText = UIConfig.ToUpperIfConfigured(welcomeText);
            firstName = UIConfig.ToUpperIfConfigured(firstName);

            WelcomeLabel = new Label
            {
                StyleClass = new[] { "LabelWelcome" },
                ClassId = "Welcome",
                Text = welcomeText + "\n" + firstName
            };

            // The occurrence view comes from the resolver and receives this page and its heading
            // before it is placed in the layout.
            OccurrenceView = Resolver.Resolve<HomePageOccurrenceView>();
            OccurrenceView.StyleClass = new[] { "HomePageOccurrenceView" };
            OccurrenceView.SetupView(this, Localization.HomePage.YourNextSession);

            BanInfoTitleLabel = new Label { StyleClass = new[] { "BanLayoutLabel", "BanLayoutLabelBanTitleLabel" }, ClassId = "BanTitleLabel" };
            // The message text is fixed here; UpdateBanInfo only switches its visibility.
            BanInfoMessageLabel = new Label { StyleClass = new[] { "BanLayoutLabel", "BanLayoutLabelBanMessageLabel" }, ClassId = "BanMessageLabel", Text = Localization.HomePage.BanWarningMessage };
            BottomLayout = new Grid();

            BottomLayout.SetStyleClass("ProgressiveBottomLayoutGrid");
            // The left button goes in column 0, the separator in column 1 and the right button in
            // column 2.
            BottomLayout.Children.Add(LeftButton);
            BottomLayout.Children.Add(BottomSeparator, 1, 0);
            BottomLayout.Children.Add(RightButton, 2, 0);
        }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            // A missing club settings object counts as access control being off, so no scan icon
            // is added.
            if (Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings?.AccessControlEnabled ?? false)
            {
                TintImage scanElement = new TintImage();
                scanElement.SetStyleClass("ToolbarLayoutScanElement");

                // Tapping the icon navigates to the QR code page and shows a loading indicator.
                var tapRecognizer = new TapGestureRecognizer { Command = new NavigationCommand<PlatformPages.EmptyIntent, GenerateQRCodePage>(Navigation, showLoading: true) };
                scanElement.GestureRecognizers.Add(tapRecognizer);

                ToolbarElements.Add(scanElement);
            }
        }

        /// <summary>
        /// The layout starts hidden, and UpdateBanInfo shows it. It adds the labels made in
        /// SetupControls, so it must not run before them.
        /// </summary>
        protected virtual View SetupBanLayout()
        {
            BanInfoLayout = new StackLayout { IsVisible = false, StyleClass = new[] { "BanLayout" }, ClassId = "BanLayout" };
            BanInfoLayout.Children.Add(BanInfoTitleLabel);
            BanInfoLayout.Children.Add(BanInfoMessageLabel);
            return BanInfoLayout;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // The scroll view holds the separators, the occurrence view and the ban notice.
            // BottomLayout is appended after the scroll view, so it stays outside the scrolling
            // area.
            StackLayout baseLayout = new StackLayout
            {
                StyleClass = new[] { "RelativeLayoutStackLayout" },
                Children =
                {
                    new ScrollView
                    {
                        Content =
                        new StackLayout()
                        {
                            StyleClass = new[] { "RelativeLayoutStackLayoutStackLayout" },
                            Children =
                            {
                                new ContentView { StyleClass = new[] { "Separator" }, ClassId = "Separator", StyleId = "Separator"},
                                OccurrenceView,
                                new ContentView { StyleClass = new[] { "Separator" }, ClassId = "Separator", StyleId = "Separator"},
                                SetupBanLayout()
                            }
                        }
                    }
                },
            };

            baseLayout.Children.Add(BottomLayout);

            // The grid stacks the cover in row 0, the profile photo in row 1, the greeting in row
            // 2 and the main content in row 3.
            var layout = new Grid();
            layout.SetStyleClass("PageLayout");
            layout.Children.Add(CoverImage);
            layout.Children.Add(ProfileImage, 0, 1);
            layout.Children.Add(WelcomeLabel, 0, 2);
            layout.Children.Add(baseLayout, 0, 3);
            Content = layout;
            // SetupBottomButtons runs here and again in OnPageLoaded, so the buttons are
            // configured both before and after the page data loads.
            SetupBottomButtons();
        }

        /// <summary>
        /// This is async void and runs as the photo controls' ImageChanged handler. Every exception
        /// is caught and logged here, because an exception left unhandled in an async void method
        /// cannot be observed by the caller.
        /// </summary>
        protected async void Save()
        {
            try
            {
                var request = new Member.Base.Api.Models.Profile.Update.Request
                {
                    User = Model,
                };

                // The whole current Model is sent as the user in the update request.
                var response = await new ProfileController().UpdateAsync(request);

                // A response without a user leaves Model and the photo bindings as they were.
                if (response.User == null)
                    return;

                // If image is cleared in UI and not in response.User swap will remove image
                if (Model.CoverPhoto == null)
                    response.User.CoverPhoto = null;
                if (Model.Image == null)
                    response.User.Image = null;

                // Both controls' BindingContext is reset because they were bound to the previous
                // Model object, and replacing the property does not rebind them.
                Model = response.User;
                ProfileImage.BindingContext = Model;
                CoverImage.BindingContext = Model;
            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error(e.Message, e);
            }
        }

        /// <summary>
        /// The cached session profile fills the ban notice at once, and the server profile then
        /// replaces it. If the status is not Completed, Model keeps its previous value and the
        /// session cache is not overwritten.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            try
            {
                UpdateBanInfo(Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUserProfile);

                var response = await new ProfileController().ShowAsync();

                if (response.StatusCode == StatusCode.Completed)
                {
                    Model = response.User;
                    // The cached profile becomes the source for the ban notice the next time this
                    // page loads.
                    Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUserProfile = Model;
                    UpdateBanInfo(Model);
                }
            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error(e.Message, e);
            }
        }

        /// <summary>
        /// If loading failed, Model can still be null here, and the photos then stay without a
        /// bound attachment.
        /// </summary>
        protected override void OnPageLoaded()
        {
            ProfileImage.BindingContext = Model;
            CoverImage.BindingContext = Model;
            SetupBottomButtons();
        }

        /// <summary>
        /// The ServicesPage command is the fallback for any unmatched section. A MyDevelopment
        /// button with no AreaSection, or with an unmatched one, also keeps that fallback. The
        /// callback is passed to every command.
        /// </summary>
        protected virtual ICommand GetCommandForSection(Index buttonSettings, System.Action<PlatformPages.ContentPage> callback)
        {
            ICommand command = new PushNavigationCommand<ServicesPage>(Navigation, callback);

            switch (buttonSettings.Section)
            {
                case Section.Classes:
                    command = new PushNavigationCommand<ServicesPage>(Navigation, callback);
                    break;
                case Section.Products:
                    command = new PushNavigationCommand<ServicePackagesPage>(Navigation, callback);
                    break;
                case Section.Timetable:
                    command = new PushNavigationCommand<ClubSchedulePage>(Navigation, callback);
                    break;
                case Section.Trainers:
                    command = new PushNavigationCommand<TrainersPage>(Navigation, callback);
                    break;
                case Section.MyDevelopment:
                    if (buttonSettings.AreaSection.HasValue)
                    {
                        switch (buttonSettings.AreaSection.Value)
                        {
                            case AreaSection.Stopwatch:
                                command = new PushNavigationCommand<StopwatchPage>(Navigation, callback);
                                break;
                            case AreaSection.Workouts:
                                command = new PushNavigationCommand<Lookup, WorkoutCategoriesPage>(Navigation, callback, true);
                                break;
                            case AreaSection.MediaFiles:
                                command = new PushNavigationCommand<Lookup, AnnouncementCategoriesPage>(Navigation, callback, true);
                                break;
                        }
                    }
                    break;
            }

            return command;
        }

        protected void SetBottomButtonSettings(Button button, Index buttonSettings)
        {
            // Settings with no title hide the button. Settings with a title make it visible
            // again.
            if (buttonSettings == null || string.IsNullOrWhiteSpace(buttonSettings.Title))
            {
                button.IsVisible = false;
                return;
            }

            button.IsVisible = true;
            button.Text = buttonSettings.Title;
            // The callback ignores its page argument and stores the button's ServiceCategory as
            // the current service category.
            button.Command = GetCommandForSection(buttonSettings, callback: _ => { Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = buttonSettings.ServiceCategory; });
        }

        /// <summary>
        /// A null profile leaves the ban labels and their visibility unchanged.
        /// </summary>
        private void UpdateBanInfo(Form profile)
        {
            if (profile == null) return;

            if (profile.IsBookingBanned)
            {
                string banExpiryDate = string.Empty;
                if (profile.StrikeOutTill.HasValue)
                    banExpiryDate = profile.StrikeOutTill.GetValueOrDefault().ToClubTime().ToString("dd MMM yyyy", Localization.Culture);

                // The whole title, including the date, is upper-cased in the current culture.
                BanInfoTitleLabel.Text = $"{Localization.HomePage.BanTextPattern}\n{banExpiryDate}".ToUpper();
                BanInfoMessageLabel.IsVisible = false;
                BanInfoLayout.IsVisible = true;
            }
            else if (profile.StrikeCount.GetValueOrDefault() > 0)
            {
                // A StrikeCount of 2 is formatted into the warning pattern. A null count counts as
                // 0 and falls through to hiding the notice.
                BanInfoTitleLabel.Text = string.Format(Localization.HomePage.BanWarningTitlePattern, profile.StrikeCount.GetValueOrDefault());
                BanInfoMessageLabel.IsVisible = true;
                BanInfoLayout.IsVisible = true;
            }
            else
            {
                BanInfoLayout.IsVisible = false;
            }
        }

        protected void SetupBottomButtons()
        {
            var applicationSettings = Resolver.Resolve<IRuntimeSettingsService>().AppSettings;

            // A null Buttons list gives null for both settings, and only the first matching entry
            // for each side is used.
            var leftButtonSettings = applicationSettings.Buttons?.FirstOrDefault(x => x.Button == SectionButton.LeftButton);
            var rightButtonSettings = applicationSettings.Buttons?.FirstOrDefault(x => x.Button == SectionButton.RightButton);

            // make second section empty if its same as first one
            if (leftButtonSettings?.Name == rightButtonSettings?.Name &&
                leftButtonSettings?.Title == rightButtonSettings?.Title &&
                leftButtonSettings?.Section == rightButtonSettings?.Section &&
                leftButtonSettings?.ServiceCategory?.Id == rightButtonSettings?.ServiceCategory?.Id)
            {
                // When both sides have equal settings, such as the same title, section and
                // category, the right side is dropped and the left button alone remains. Two nulls
                // also match here, which has no effect because the right side is already null.
                rightButtonSettings = null;
            }

            SetBottomButtonSettings(LeftButton, leftButtonSettings);
            SetBottomButtonSettings(RightButton, rightButtonSettings);

            // hide if tabbar enabled or both sections are empty
            if (UIConfig.IsBottomTabBarEnabled || (!LeftButton.IsVisible && !RightButton.IsVisible))
            {
                // With the bottom tab bar on, or with neither button visible, the whole bottom
                // grid is hidden and the separator is left as it was.
                BottomLayout.IsVisible = false;
                return;
            }

            BottomLayout.IsVisible = true;
            // The separator is shown again here because an earlier call may have hidden it when
            // only one button was visible.
            BottomSeparator.IsVisible = true;

            // if just one option exists - expand it
            if (LeftButton.IsVisible ^ RightButton.IsVisible)
            {
                BottomSeparator.IsVisible = false;
                // Exactly one button is visible at this point, since the XOR rules out both and
                // the earlier check rules out neither.
                var button = LeftButton.IsVisible ? LeftButton : RightButton;

                // The single visible button gets proportional layout flags with bounds from (0, 0)
                // to (1, 1).
                AbsoluteLayout.SetLayoutFlags(button, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(button, new Rectangle(0, 0, 1, 1));
            }
        }
    }
}
