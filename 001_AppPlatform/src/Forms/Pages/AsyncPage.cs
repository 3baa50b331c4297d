using System;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Providers;

namespace App.Platform.Forms.Pages
{
    /// <summary>
    /// A page that gets its data from an intent: SetIntent builds the UI the first time, then
    /// loads the page (OnPageLoading, LoadPageAsync, OnPageLoaded, or OnPageFailed on an error).
    /// </summary>
    public abstract class AsyncPage<TIntent> : ContentPage, IAsyncPage<TIntent>
    {
        private bool _isUISetUp;

        public TIntent Intent { get; set; }

        public async void SetIntent(TIntent intent)
        {
            Intent = intent;
            OnIntentSet();

            if (!_isUISetUp)
            {
                _isUISetUp = true;
                SetupUI();
            }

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
