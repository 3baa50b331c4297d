/*
 * ICommand types that navigate to pages obtained from Resolver. DetailNavigationCommand swaps the
 * application's detail page, and the two PushNavigationCommand types push a page onto an
 * INavigation stack, with or without an intent. SwitchNavigationCommand replaces the top page.
 * Each optional lambda or callback runs on the new page before it is shown; Execute uses the
 * generic page type, while ExecuteWithType uses a Type stored by the constructor.
 */
using Xamarin.Forms;
using System.Windows.Input;
using App.Platform.Ioc;
using App.Platform.Forms;
using System.Linq;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Helpers;
using System;
using ContentPage = App.Platform.Forms.Pages.ContentPage;

namespace Member.Base.Commands
{
    /// <summary>
    /// Shared base: CanExecute returns true for any parameter, and the derived commands supply the
    /// navigation in Execute and ExecuteWithType.
    /// </summary>
    public class BaseNavigationCommand : ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

		public virtual void Execute(object parameter)
		{
            this.CanExecuteChanged(null, null);
            throw new System.NotImplementedException();
        }

        public virtual void ExecuteWithType(object parameter)
        {
            this.CanExecuteChanged(null, null);
            throw new System.NotImplementedException();
        }
    }

    public class DetailNavigationCommand<TPage> : BaseNavigationCommand
        where TPage : Page
    {
        protected System.Action<TPage> callback;
        /// <summary>
        /// Set only by the constructor that takes a Type; ExecuteWithType reads it.
        /// </summary>
        protected System.Type _pageType;

        public DetailNavigationCommand(System.Action<TPage> callback)
        {
            this.callback = callback;
        }

        public DetailNavigationCommand()
        {
        }

        public DetailNavigationCommand(Type pageType, System.Action<TPage> callback = null)
        {
            this.callback = callback;
            _pageType = pageType;
        }

        /// <summary>
        /// The Application resolves and shows the page itself; the callback gets the resulting page
        /// cast to TPage, and the command parameter is ignored.
        /// </summary>
        public override void Execute(object parameter)
        {
            ((Application)Resolver.Resolve<App.Platform.Forms.Application>()).SetDetailPage(typeof(TPage), pageObject => callback?.Invoke((TPage)pageObject));
        }

        public override void ExecuteWithType(object parameter)
        {
            ((Application)Resolver.Resolve<App.Platform.Forms.Application>()).SetDetailPage(_pageType, pageObject => callback?.Invoke((TPage)pageObject));
        }
    }

    public class PushNavigationCommand<TIntent, TPage> : BaseNavigationCommand
		where TPage : ContentPage, IAsyncPage<TIntent>
    {
        private System.Action<TPage> _lambda;
        private INavigation _navigation;
        private System.Type _pageType;
        private bool _animate;

        public PushNavigationCommand(INavigation navigation, System.Action<TPage> lambda = null, bool animate = true)
        {
            _lambda = lambda;
            _animate = animate;
            _navigation = navigation;
        }

        /// <summary>
        /// The Action&lt;ContentPage&gt; is accepted as an Action&lt;TPage&gt; through delegate
        /// contravariance, since TPage derives from ContentPage.
        /// </summary>
        public PushNavigationCommand(System.Type pageType, INavigation navigation, System.Action<ContentPage> lambda = null, bool animate = true)
        {
            _lambda = lambda;
            _animate = animate;
            _pageType = pageType;
            _navigation = navigation;
        }

        public override void Execute(object parameter)
        {
            // The parameter must be a TIntent or the cast throws. The lambda configures the page
            // before SetIntent, then the push starts with the stored animate flag.
            var intent = (TIntent)parameter;
            var page = Resolver.Resolve<TPage>();
            _lambda?.Invoke(page);
            page.SetIntent(intent);
            _navigation.PushWithActionAsync(page,_animate);
        }

        public override void ExecuteWithType(object parameter)
        {
            var intent = (TIntent)parameter;
            // Resolves the stored runtime type, which must derive from TPage for the cast to
            // succeed.
            var page = (TPage)Resolver.Resolve(_pageType);
            _lambda?.Invoke(page);
            page.SetIntent(intent);
            _navigation.PushWithActionAsync(page, _animate);
        }
    }

    public class PushNavigationCommand<TPage> : BaseNavigationCommand
		where TPage : ContentPage
    {
        private System.Type _pageType;

        private System.Action<TPage> _lambda;

        private INavigation _navigation;

        public PushNavigationCommand(INavigation navigation, System.Action<TPage> lambda = null)
        {
            _lambda = lambda;
            _navigation = navigation;
        }

        public PushNavigationCommand(System.Type pageType, INavigation navigation, System.Action<ContentPage> lambda = null)
        {
            _lambda = lambda;
            _pageType = pageType;
            _navigation = navigation;
        }

        public override void Execute(object parameter)
        {
            // Without an intent, UpdateView is called after the lambda so the page renders with
            // any values the lambda set; the parameter is unused.
            var page = Resolver.Resolve<TPage>();
            _lambda?.Invoke(page);
            page.UpdateView();
            _navigation.PushWithActionAsync(page);
        }

        public override void ExecuteWithType(object parameter)
        {
            var page = (TPage)Resolver.Resolve(_pageType);
            _lambda?.Invoke(page);
            page.UpdateView();
            _navigation.PushWithActionAsync(page);
        }
    }

    public class SwitchNavigationCommand<TPage> : BaseNavigationCommand
        where TPage : ContentPage
    {
        protected System.Action<TPage> lambda;
        protected INavigation navigation;

        public SwitchNavigationCommand(INavigation navigation, System.Action<TPage> lambda = null)
        {
            this.navigation = navigation;
            this.lambda = lambda;
        }

        public override async void Execute(object parameter)
        {
            var page = Resolver.Resolve<TPage>();

            lambda?.Invoke(page);
            page.UpdateView();

            // The new page goes in beneath the current top page, then the top is popped without
            // animation, so the new page takes its place and the replaced page leaves the stack.
            // NavigationStack must be non-empty for Last.
            navigation.InsertPageBefore(page, navigation.NavigationStack.Last());

            await navigation.PopAsync(false);
        }
    }
}
