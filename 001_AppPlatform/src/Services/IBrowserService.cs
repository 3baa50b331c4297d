/*
 * Opens a URI in a browser asynchronously, and closes the browser.
 */
using System.Threading.Tasks;

namespace App.Platform.Services
{
    /// <summary>
    /// Browser service.
    /// </summary>
    public interface IBrowserService
    {
        void CloseBrowser();

        Task PlatformOpen(string uri);
    }
}
