using System;

namespace App.Platform.Services.AppLinkService
{
    /// <summary>
    /// App link service.
    /// </summary>
    public interface IAppLinkService
    {
        void OpenLink(Uri link);

        /// <summary>
        /// Takes no argument, so the implementation must keep the last link.
        /// </summary>
        void OpenLastLink();
    }
}
