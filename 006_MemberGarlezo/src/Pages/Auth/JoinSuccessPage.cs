using App.Platform.Ioc;
using Member.Base.Pages.Auth;
using Xamarin.Forms;

namespace Member.Garlezo.Pages.Auth
{
    /// <summary>
    /// Represents the page shown after joining a club.
    /// </summary>
    [Provides(typeof(Base.Pages.Auth.JoinSuccessPage))]
    public class JoinSuccessPage : Base.Pages.Auth.JoinSuccessPage
    {
        /// <inheritdoc />
        protected override void SetupLayout()
        {
            // The base layout must run first so the background image exists in the RelativeLayout
            // before it is taken out.
            base.SetupLayout();
            (this.Content as RelativeLayout).Children.Remove(this.BackgroundImageControl);
        }
    }
}
