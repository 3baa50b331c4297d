using System;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Providers;

namespace App.Platform.Forms.Pages
{
    /// <summary>
    /// A page that gets its data from an intent: SetIntent builds the UI the first time, hands the
    /// page its intent (OnIntentSet), then loads the page (OnPageLoading, LoadPageAsync,
    /// OnPageLoaded, or OnPageFailed on an error). A page shown without an intent builds and
    /// loads with the one it has when it first appears.
    /// </summary>
    public abstract class AsyncPage<TIntent> : ContentPage, IAsyncPage<TIntent>
    {
        private bool _isUISetUp;
        private bool _hasIntent;

        public TIntent Intent { get; set; }

        public async void SetIntent(TIntent intent)
        {
            Intent = intent;
            _hasIntent = true;

            if (!_isUISetUp)
            {
                _isUISetUp = true;
                SetupUI();
            }

            OnIntentSet();

            try
            {
                OnPageLoading();

                await LoadPageAsync();

                OnPageLoaded();
            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error(e.Message, e);
                OnPageFailed();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_hasIntent)
                SetIntent(Intent);
        }

        protected virtual void OnIntentSet()
        {
        }

        protected virtual void SetupUI()
        {
        }

        protected virtual void OnPageLoading()
        {
        }

        protected virtual Task LoadPageAsync() => Task.CompletedTask;

        protected virtual void OnPageLoaded()
        {
        }

        protected virtual void OnPageFailed()
        {
        }
    }
}
