/*
 * Builds a full-screen page with no navigation bar and no bottom tab bar: a background image with
 * a vertically centred stack of title, text and login button drawn over it. Tapping the button
 * resolves the platform application when the tap happens, casts it to this app's Application and
 * calls ShowLoginPage(true). SetupLayout places the controls that SetupControls creates, so those
 * controls must exist before the layout is built.
 */
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Auth
{
    /// <summary>
    /// Shown after a good sign-up; its button goes to the login so the new member can sign in.
    /// </summary>
    public class JoinSuccessPage : AsyncContentPage
    {
        protected override bool IsBottomTabBarEnabled => false;

        public Image BackgroundImageControl { get; set; }

        public Label TitleLabel { get; set; }

        public Label TextLabel { get; set; }

        public Button LoginButton { get; set; }

        protected override void SetupControls()
        {
            BackgroundImageControl = new Image { StyleClass = new[] { "BackgroundImageControl" } };
            // The texts come from the localization tables, and the look comes from the style
            // classes rather than from properties set here.
            TitleLabel = new Label { StyleClass = new[] { "TitleLabel" }, Text = Localization.JoinPage.SuccessTitle };
            TextLabel = new Label { StyleClass = new[] { "TextLabel" }, Text = Localization.JoinPage.SuccessText };
            // The application is resolved inside the command, so nothing is looked up until the
            // button is actually tapped.
            LoginButton = new Button
            {
                StyleClass = new[] { "LoginButton" },
                Text = Localization.LoginPage.LoginButtonText,
                Command = new Command(() => (Resolver.Resolve<App.Platform.Forms.Application>() as Application).ShowLoginPage(true)),
            };
        }

        protected override void SetupLayout()
        {
            HideNavigationBar();

            // Both children are pinned at (0,0) and sized to the parent's full width and height,
            // so the stack lies exactly over the image; the later child is drawn on top.
            Content = new RelativeLayout
            {
                Children =
                {
                    {
                        BackgroundImageControl,
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    },
                    {
                        new StackLayout
                        {
                            // Because its frame is as tall as the page, centring it vertically
                            // puts the title, text and button in the middle of the screen.
                            StyleClass = new[] { "SuccessLayout" },
                            VerticalOptions = LayoutOptions.Center,
                            Children = { TitleLabel, TextLabel, LoginButton }
                        },
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    }
                }
            };
        }
    }
}
