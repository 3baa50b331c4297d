using System;
using System.Threading.Tasks;
using App.Platform.Services;
using Xamarin.Essentials;

namespace App.Platform.Droid.Services
{
    /// <summary>
    /// Opens pages in the device's browser, an app of its own.
    /// </summary>
    public class BrowserService : IBrowserService
    {
        public Task PlatformOpen(string uri) => Launcher.TryOpenAsync(new Uri(uri));

        /// <summary>
        /// Android lets no app close another one's page, so the browser stays until the user
        /// leaves it.
        /// </summary>
        public void CloseBrowser()
        {
        }
    }
}
