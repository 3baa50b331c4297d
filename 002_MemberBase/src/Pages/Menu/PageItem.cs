/*
 * Menu entry whose command navigates to page T, passing the optional callback.
 */
using Member.Base.Commands;
using Xamarin.Forms;

namespace Member.Base.Pages.Menu
{
    public class PageItem<T>: Item where T: Page
    {
        public PageItem(System.Action<T> callback = null)
        {
            Command = new DetailNavigationCommand<T>(callback);
        }
    }
}
