/*
 * Attempts to open a URI and reports success as a bool.
 */
using System.Threading.Tasks;

namespace App.Platform.Services.LauncherService
{
    /// <summary>
    /// Launcher service.
    /// </summary>
    public interface ILauncherService
    {
        Task<bool> TryOpenAsync(string uri);
    }
}
