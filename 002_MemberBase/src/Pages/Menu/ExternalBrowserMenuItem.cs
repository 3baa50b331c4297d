/*
 * Menu entry that opens the given URL through the browser service, which is resolved on each tap.
 */
using App.Platform.Ioc;
using App.Platform.Services;
using Xamarin.Forms;  
  
namespace Member.Base.Pages.Menu  
{  
    public class ExternalBrowserMenuItem : Item  
    {  
        public ExternalBrowserMenuItem(string sourceUrl)  
        {  
            Command = new Command(() =>  
                Resolver.Resolve<IBrowserService>().PlatformOpen(sourceUrl));
        }  
    }  
}
