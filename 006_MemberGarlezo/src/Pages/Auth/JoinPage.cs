/*
 * Adjusts the base join page once the base class has built it. The entry fields are nudged
 * vertically by platform-specific amounts, the sign-in button text is uppercased, the
 * home-location selector is shown, and the background image is removed from the root layout.
 */
using App.Platform.Ioc;
using Member.Base.Pages.Auth;
using Xamarin.Forms;

namespace Member.Garlezo.Pages.Auth
{
    /// <summary>
    /// Represents a page for joining a club.
    /// </summary>
    [Provides(typeof(Base.Pages.Auth.JoinPage))]
    public class JoinPage : Base.Pages.Auth.JoinPage
    {
        /// <inheritdoc />
        protected override void SetupControls()
        {
            base.SetupControls();

            // On iOS the first name entry keeps its base offset. Other platforms shift all three
            // entries, for example moving email up 6 units.
            if (Device.RuntimePlatform == "iOS")
            {
                this.SurnameEntry.TranslationY = -1;
                this.EmailEntry.TranslationY = -2;
            }
            else
            {
                this.FirstNameEntry.TranslationY = 2;
                this.SurnameEntry.TranslationY = -2;
                this.EmailEntry.TranslationY = -6;
            }

            // The pattern match runs only when SignInButton is a non-null Button, so any other
            // control keeps its text unchanged.
            if (this.SignInButton as Button is { } button)
            {
                button.Text = button.Text.ToUpper();
            }

            this.SelectHomeLocationLayout.IsVisible = true;
        }

        /// <inheritdoc />
        protected override void SetupLayout()
        {
            // The base layout has to be built first, so that the background image is already a
            // child of the root RelativeLayout when it is removed.
            base.SetupLayout();
            (this.Content as RelativeLayout).Children.Remove(this.BackgroundImageControl);
        }
    }
}
