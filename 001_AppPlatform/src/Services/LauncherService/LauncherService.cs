/*
 * Opens a URI string with the platform launcher and reports whether it opened. Errors are logged
 * and turned into false.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using App.Platform.Ioc;
using App.Platform.Providers;
using Launcher = Xamarin.Essentials.Launcher;

namespace App.Platform.Services.LauncherService
{
    public class LauncherService : ILauncherService
    {
        public async Task<bool> TryOpenAsync(string uri)
        {
            try
            {
                // Only absolute, well-formed URIs reach the launcher; relative or malformed
                // strings return false straight away.
                if (Uri.IsWellFormedUriString(uri, UriKind.Absolute)) return await Launcher.TryOpenAsync(new Uri(uri));
            }
            catch (Exception ex)
            {
                // The logger is looked up only when a failure happens.
                Resolver.Resolve<ILoggingServiceProvider>().Error($"Launcher Failed (Uri:{uri})", ex);
            }
            return false;
        }
    }
}
