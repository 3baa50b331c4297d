using System;
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Popups;
using App.Platform.Models;
using Xamarin.Forms;

namespace App.Platform.Services.Navigation
{
    /// <summary>
    /// NavigationPage is fully qualified because Xamarin.Forms, imported here, has its own
    /// NavigationPage type. CurrentTabIndex indexes Tabs, so keep it within the array bounds.
    /// PushPopup completes with a PopupResult and takes an optional parameter. PopTo takes a
    /// predicate over pages. PushModalAsync and PopAsync animate unless false is passed, while
    /// PopModalAsync has no flag.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Gets or sets the tabs.
        /// </summary>
        /// <value>The tabs.</value>
        TabItemModel[] Tabs { get; set; }

        /// <summary>
        /// Gets or sets the index of the current tab.
        /// </summary>
        /// <value>The index of the current tab.</value>
        int CurrentTabIndex { get; set; }

        /// <summary>
        /// Gets or sets the color of the bar.
        /// </summary>
        /// <value>The color of the bar.</value>
        Color BarColor { get; set; }

        /// <summary>
        /// Gets the top page.
        /// </summary>
        /// <value>The top page.</value>
        Page TopPage { get; }

        /// <summary>
        /// Gets the navigation page.
        /// </summary>
        /// <value>The navigation page.</value>
        App.Platform.Forms.Pages.NavigationPage NavigationPage { get; }

        /// <summary>
        /// Pops to root page.
        /// </summary>
        /// <returns>The to root async.</returns>
        Task PopToRootAsync();

        /// <summary>
        /// Pops to page
        /// </summary>
        /// <returns>The to page async.</returns>
        Task PopTo(Func<Page, bool> callback);

        /// <summary>
        /// Pushs the popup.
        /// </summary>
        /// <returns>The popup.</returns>
        /// <param name="popup">Popup.</param>
        /// <param name="parameter">Parameter.</param>
        Task<PopupResult> PushPopup(BasePopup popup, object parameter = null);

        /// <summary>
        /// Pushs the modal async.
        /// </summary>
        /// <returns>The modal async.</returns>
        /// <param name="page">Page.</param>
        /// <param name="animated">If set to <c>true</c> animated.</param>
        Task PushModalAsync(Page page, bool animated = true);

        /// <summary>
        /// Pops the modal async.
        /// </summary>
        /// <returns>The modal async.</returns>
        Task PopModalAsync();

        /// <summary>
        /// Initializes the async.
        /// </summary>
        /// <returns>The async.</returns>
        Task InitializeAsync();

        /// <summary>
        /// Initializes the bottom tabs.
        /// </summary>
        void InitializeBottomTabs();

        /// <summary>
        /// Pops the async.
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="animated">If set to <c>true</c> animated.</param>
        Task PopAsync(bool animated = true);
    }
}
