using App.Platform.Ioc;
using Member.Base;
using Member.Base.Cells;
using Member.Base.Pages.Auth;
using Member.Base.Pages.Home;
using Member.Base.Pages.Menu;
using Member.Base.Views;
using Xamarin.Forms;

namespace Member.Garlezo
{
    /// <summary>
    /// Represents the application.
    /// </summary>
    public class Application : Member.Base.Application
    {
        /// <summary>
        /// Sets overrides for pages.
        /// </summary>
        /// <param name="container">The container used for dependency injection.</param>
        public override void SetupPageOverrides(IDependencyContainer container)
        {
            // Each Register call maps a base type to the type resolved in its place, so pages and
            // cells requested by their base type come out as this app's versions.
            container.Register<AnnouncementCell, EscapeAnnouncementCell>();
            container.Register<MenuPage, Pages.Menu.ExpandableMenuPage>();
            container.Register<HomePage, ProgressiveHomePage>();
            container.Register<JoinPage, Pages.Auth.JoinPage>();

            // Runs after the explicit registrations; any mapping it adds for the same base type is
            // registered later than the ones above.
            this.RegisterProgressivePages(container);

            // These are static flags, so setting them here changes every instance of those pages
            // and labels for the whole app, not just this page setup.
            Base.Pages.Commitment.BaseCommitmentPage.SwapButtons = true;
            Base.Pages.Announcement.AnnouncementPage.ShouldShowStarButtonInToolbar = true;
            Base.Pages.Announcement.AnnouncementsPage.ShouldShowStarButtonInToolbar = true;
            // Off, so titles wrap only where the text needs it rather than at every space.
            EscapeTitleLabel.ForceLineBreakOnSpace = false;
            Base.Pages.Club.EscapeContentProvidersPage.UseSquareCells = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether global styles are enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if global styles are enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool GlobalStylesEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether a stylesheet is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if a stylesheet is enabled; otherwise, <c>false</c>.
        ///   </value>
        public override bool StyleSheetEnabled { get; set; }
    }
}
