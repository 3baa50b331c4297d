/*
 * Replaces the top page of a navigation stack with a TPage without a visible push. The new page is
 * inserted beneath the current top, and then the top is popped without animation. The page comes
 * from the constructor or, if none was given, from Resolver, and an optional lambda configures it
 * before its intent is set.
 */
using System;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;

using App.Platform.Ioc;
using App.Platform.Forms.Pages;

namespace App.Platform.Commands.Navigation {
    public class SwitchNavigationCommand<TIntent, TPage> : ICommand
            where TPage : App.Platform.Forms.Pages.ContentPage, IAsyncPage<TIntent> 
    { 
        protected TPage page;
        protected INavigation navigation;
        protected Action<TPage> lambda;
        protected bool animated = true;

        public event EventHandler CanExecuteChanged = (a,b) => {};

        public SwitchNavigationCommand(INavigation navigation, TPage page = null, bool animated = true) {
            this.page = page;
            this.navigation = navigation;
            this.animated = animated;
            CanExecuteChanged(this, new EventArgs());
        }       

        public SwitchNavigationCommand<TIntent, TPage> WithCustomLambda(Action<TPage> lambda) {
            this.lambda = lambda;
            return this;
        }

        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter) {
            var intent = (TIntent)parameter;

            // Once resolved, the page is stored in the field, so later runs reuse that same
            // instance instead of resolving again.
            page = this.page ?? Resolver.Resolve<TPage>();

            lambda?.Invoke(page);

            page.SetIntent(intent);

            // Last() throws on an empty stack, so at least one page must already be present.
            navigation.InsertPageBefore(page, navigation.NavigationStack.Last());
            // Popping without animation makes the inserted page appear in place of the old top.
            await navigation.PopAsync(false);
        }
    }
}
