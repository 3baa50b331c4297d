/*
 * Pushes a TPage onto a navigation stack and passes the command parameter to it through SetIntent.
 * By default a fresh page is resolved on each run. A page given to the constructor is reused only
 * when DoNotCachePage is set to false. An optional lambda configures the page before the push, and
 * showLoading flags the page underneath as busy while the push runs.
 */
using System;
using System.Linq;

using System.Windows.Input;

using Xamarin.Forms;

using App.Platform;
using App.Platform.Ioc;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Helpers;

namespace App.Platform.Commands.Navigation {
    public class NavigationCommand<TIntent, TPage> : ICommand
            where TPage : App.Platform.Forms.Pages.ContentPage, IAsyncPage<TIntent> 
    {
        protected TPage page;
        protected INavigation navigation;
        protected Action<TPage> lambda;
        protected bool animated = true;
        protected bool forward = true;
        protected bool showLoading;

        public bool DoNotCachePage { get; set; } = true;

        public event EventHandler CanExecuteChanged = (a,b) => {};

        /// <summary>
        /// showLoading marks the page navigated from as busy until the new page is shown.
        /// </summary>
        public NavigationCommand(INavigation navigation, TPage page = null, bool animated = true, bool forward = true, bool showLoading = false) {
            this.page = page;
            this.navigation = navigation;
            this.animated = animated;
            this.forward = forward;
            this.showLoading = showLoading;
            CanExecuteChanged(this, new EventArgs());
        }       

        public NavigationCommand<TIntent, TPage> WithCustomLambda(Action<TPage> lambda) {
            this.lambda = lambda;
            return this;
        }

        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter) {
            var intent = (TIntent)parameter;

            // With the default true, the constructor's page is dropped and every run asks Resolver
            // for a new TPage, which is then kept in the field.
            if (DoNotCachePage)
                page = null;

            page = this.page ?? Resolver.Resolve<TPage>();

            // Takes an earlier instance of a reused page out of the stack so that it is not on the
            // stack twice after the push.
            if (navigation.NavigationStack.Contains(page))
                navigation.RemovePage(page);

            lambda?.Invoke(page);

            // This is the page on top before the push, or null on an empty stack, in which case no
            // busy flag is touched.
            var current = navigation.NavigationStack.LastOrDefault();

            if (showLoading && current != null)
                current.IsBusy = true;

            this.page.SetIntent(intent);

            // Execute is async void, so callers cannot await the push, and any exception from it
            // does not reach them.
            await NavigationHelper.PushWithActionAsync(navigation, this.page, animated);

            // The flag is cleared only after the push completes, so if the push throws, the flag
            // stays set.
            if (showLoading && current != null)
                current.IsBusy = false;
        }
    }
}
