using System;
using App.Platform.Ioc;

namespace App.Platform.Services.AppLinkService
{
    /// <summary>
    /// Hands app links to the application's URL handlers. A link that none takes yet, say because
    /// the user has not signed in, is kept and tried again after each change of main page.
    /// </summary>
    [Provides(typeof(IAppLinkService), Singleton = true)]
    public class AppLinkService : IAppLinkService
    {
        private Uri lastLink;

        public void OpenLink(Uri link)
        {
            lastLink = link;
            OpenLastLink();
        }

        /// <summary>
        /// The link is taken off before it is handled, so a handler that changes the main page
        /// does not open it twice.
        /// </summary>
        public void OpenLastLink()
        {
            var link = lastLink;
            lastLink = null;
            if (link != null && !Resolver.Resolve<App.Platform.Forms.Application>().HandleUrl(link.ToString()))
            {
                lastLink = link;
            }
        }
    }
}
