/*
 * Navigates the Xamarin.Forms page stack of the current application. TopPage unwraps a
 * FlyoutPage's Detail and then a NavigationPage's current page, and most operations act on that
 * page's Navigation. Popups are shown on the main thread, and the returned task completes with the
 * popup's result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Popups;
using App.Platform.Ioc;
using App.Platform.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NavigationPage = App.Platform.Forms.Pages.NavigationPage;

namespace App.Platform.Services.Navigation
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// For a FlyoutPage holding a NavigationPage, this returns the page currently shown inside
        /// it, not the flyout itself.
        /// </summary>
        public Page TopPage
        {
            get
            {
                var page = Application.Current.MainPage;
                if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                return page is Xamarin.Forms.NavigationPage nav ? nav.CurrentPage : page;
            }
        }

        public Color BarColor { get; set; }
        
        public TabItemModel[] Tabs { get; set; } = Array.Empty<TabItemModel>();
        /// <summary>
        /// Starts at -1 and stays there until a tab index is assigned.
        /// </summary>
        public int CurrentTabIndex { get; set; } = -1;

        /// <summary>
        /// In the flyout case Detail is cast, so it must be the platform's NavigationPage subclass;
        /// any other MainPage type gives null.
        /// </summary>
        public NavigationPage NavigationPage
            => Application.Current.MainPage is FlyoutPage flyout
                ? (NavigationPage)flyout.Detail
                : Application.Current.MainPage is NavigationPage navPage
                    ? navPage
                    : null;

        public async Task PopToRootAsync()
        {
            // Does nothing unless MainPage is a FlyoutPage.
            if (Application.Current.MainPage is FlyoutPage flyoutPage)
                await flyoutPage.Detail.Navigation.PopToRootAsync(false);
        }

        public async Task PopTo(Func<Page, bool> callback)
        {
            var stack = TopPage.Navigation.NavigationStack;
            // LastOrDefault picks the match nearest the top. With no match, the whole stack is
            // popped to root without animation.
            var targetPage = stack.LastOrDefault(callback);
            if (targetPage != null)
            {
                var targetIndex = stack.IndexOf(targetPage);
                // For stack [A, B, C, D] with match B at index 1, C and D are removed and B is
                // left on top. Take's count can go past the end without harm.
                var toPop = stack.Skip(targetIndex + 1).Take(stack.Count - targetIndex);
                // ToArray takes a copy first, because RemovePage changes the stack being
                // enumerated.
                foreach (var item in toPop.ToArray())
                    TopPage.Navigation.RemovePage(item);
            }
            else
                await TopPage.Navigation.PopToRootAsync(false);
        }

        public Task<PopupResult> PushPopup(BasePopup popup, object parameter = null)
        {
            var tcs = new TaskCompletionSource<PopupResult>();
            // Shows the popup on the main thread. The task returned below completes only once the
            // popup returns its result.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var popupResult = await popup.Show(TopPage);
                tcs.TrySetResult(popupResult);
            });
            return tcs.Task;
        }

        public async Task PushModalAsync(Page page, bool animated = true)
            => await TopPage.Navigation.PushModalAsync(page, animated);

        public Task PopModalAsync()
            => TopPage.Navigation.PopModalAsync();

        /// <summary>
        /// The base version does nothing and completes at once.
        /// </summary>
        public virtual Task InitializeAsync()
            => Task.FromResult(false);
        
        public virtual void InitializeBottomTabs()
        {
        }

        /// <summary>
        /// Pops from TopPage's own stack, so in a flyout it pops from the Detail navigation.
        /// </summary>
        public async Task PopAsync(bool animated = true)
            => await TopPage.Navigation.PopAsync(animated);
    }
}
