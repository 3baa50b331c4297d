using App.Platform.Ioc;
using Member.Base.Pages.Menu;

namespace Member.Garlezo.Pages.Menu
{
    /// <summary>
    /// Represents an expandable menu page that shows the social layout.
    /// </summary>
    public class ExpandableMenuPage : Member.Base.Pages.Menu.ExpandableMenuPage
    {
        /// <summary>
        /// Gets a value indicating whether the social layout should be shown for this app.
        /// </summary>
        protected override bool ShowSocialLayout => true;
    }
}
