/*
 * Customises the base login page. The entries are shifted by platform, two buttons are uppercased,
 * the start animation is disabled, and the join-now button and powered-by logo are turned on. The
 * logo fades out while an entry has focus and fades back in when focus leaves.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Pages.Auth;
using Xamarin.Forms;

namespace Member.Garlezo.Pages.Auth
{
    /// <summary>
    /// Represents a login page.
    /// </summary>
    [Provides(typeof(Base.Pages.Auth.LoginPage))]
    public class LoginPage : Member.Base.Pages.Auth.LoginPage
    {
        /// <inheritdoc />
        protected override string TestUserAccount => "testmember@club.example";

        /// <inheritdoc />
        protected override void SetupControls()
        {
            base.SetupControls();

            // Only the password entry moves on iOS. Elsewhere the login entry moves down 2 and the
            // password entry moves up 2.
            if (Device.RuntimePlatform == "iOS")
            {
                this.PasswordEntry.TranslationY = -1;
            }
            else
            {
                this.LoginEntry.TranslationY = 2;
                this.PasswordEntry.TranslationY = -2;
            }

            this.ForgotPasswordButton.Text = this.ForgotPasswordButton.Text.ToUpper();
            this.JoinButton.Text = this.JoinButton.Text.ToUpper();
        }

        /// <inheritdoc />
        protected override void ApplyStartAnimation()
        {
        }

        /// <inheritdoc />
        protected override bool ShowPoweredByBrasaliaLogo() => true;

        /// <inheritdoc/>
        protected override async void OnEntryFocusChanged(object sender, FocusEventArgs args)
        {
            base.OnEntryFocusChanged(sender, args);
            await Task.Delay(5);

            // The fade is dispatched to the main thread, and any exception it throws is discarded
            // so it cannot escape this async void handler.
            Device.BeginInvokeOnMainThread(async () =>
             {
                 try
                 {
                     // A focused entry fades the logo to opacity 0, and an unfocused one fades it
                     // to 1, over 100 ms.
                     await this.LogoImage.FadeTo(args.IsFocused ? 0 : 1, 100);
                 }
                 catch (Exception)
                 {
                 }
             });
        }

        /// <inheritdoc />
        protected override bool ShowJoinNowButton() => true;
    }
}
