using System;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Providers;

namespace App.Platform.Forms.Pages
{
    /// <summary>
    /// A page that gets its data from an intent. The page builds its UI when it is made; SetIntent
    /// hands it its intent (OnIntentSet), then loads it (OnPageLoading, LoadPageAsync,
    /// OnPageLoaded, or OnPageFailed on an error). A page shown without an intent loads with the
    /// one it has when it first appears.
    /// </summary>
    public abstract class AsyncPage<TIntent> : ContentPage, IAsyncPage<TIntent>
    {
        private bool _hasIntent;

        protected AsyncPage()
        {
            SetupUI();
        }

        public TIntent Intent { get; set; }

        public async void SetIntent(TIntent intent)
        {
            Intent = intent;
            _hasIntent = true;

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
