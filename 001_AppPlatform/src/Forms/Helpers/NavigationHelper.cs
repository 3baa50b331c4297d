/*
 * Pushes a page after reporting its class name to the analytics and logging providers, so the
 * event is recorded before navigation starts, whether or not the push then succeeds.
 */
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace App.Platform.Forms.Helpers
{
    public static class NavigationHelper
    {
        public static async Task PushWithActionAsync(this INavigation navigation, Pages.ContentPage page,
            bool animate = true)
        {
            Resolver.Resolve<Providers.IAnalyticsServiceProvider>().TrackEvent(page.GetType().Name);
            Resolver.Resolve<Providers.ILoggingServiceProvider>().Debug(page.GetType().Name);

            await navigation.PushAsync(page, animate);
        }
    }
}
