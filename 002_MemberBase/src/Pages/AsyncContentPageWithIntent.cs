using System.Threading;
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Commands;
using Member.Base.Pages.Trainers;
using Member.Base.Services;
using Member.Base.Views;
using Xamarin.Forms;

namespace Member.Base.Pages
{
    /// <summary>
    /// Base of the member app's pages. SetupUI builds the page once (SetupControls, SetupLayout,
    /// then SetupToolbar); each load shows the loading, loaded or failed layout.
    /// </summary>
    public class AsyncContentPageWithIntent<TIntent> : AsyncPage<TIntent>
    {
        private Brasalia.Core.Api.Models.Serialize.Location.Index _toolbarLocation;

        public Localization Localization => Resolver.Resolve<Localization>();

        public ActivityIndicator ActivityIndicator { get; set; } = new ActivityIndicator { IsRunning = true };

        public PageLoadFailedView PageLoadFailedView { get; set; } = new PageLoadFailedView();

        public BaseBottomToolbar BottomToolbar { get; set; }

        public Button ToolbarStarButton { get; set; }

        public Button ToolbarLocationsButton { get; set; }

        /// <summary>
        /// Cancels the requests of the current load; a new load cancels the previous one.
        /// </summary>
        protected CancellationTokenSource LoadPageCts { get; private set; }

        public AsyncContentPageWithIntent()
        {
            PageLoadFailedView.Button.Command = new Command(Reload);
        }

        protected override void SetupUI()
        {
            base.SetupUI();
            SetupControls();
            SetupLayout();
            SetupToolbar();
        }

        protected virtual void SetupControls()
        {
        }

        protected virtual void SetupLayout()
        {
        }

        /// <summary>
        /// Runs after SetupLayout, so a page that drops its locations button while laying out
        /// gets no button in the toolbar.
        /// </summary>
        protected virtual void SetupToolbar()
        {
            if (ToolbarLocationsButton != null)
            {
                ToolbarElements.Add(ToolbarLocationsButton);
            }
        }

        protected virtual void SetupLoadingLayout()
        {
        }

        protected virtual void SetupLoadedLayout()
        {
        }

        protected virtual void SetupFailedLayout()
        {
            PageLoadFailedView.IsVisible = true;
            Content = new StackLayout { Children = { PageLoadFailedView } };
        }

        protected override void OnPageLoading()
        {
            LoadPageCts?.Cancel();
            LoadPageCts = new CancellationTokenSource();

            base.OnPageLoading();
            SetupLoadingLayout();
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            SetupLoadedLayout();
        }

        protected override void OnPageFailed()
        {
            base.OnPageFailed();
            SetupFailedLayout();
        }

        /// <summary>
        /// Shows only the activity indicator until the page has loaded.
        /// </summary>
        protected void DefaultLoadingLayout()
        {
            ActivityIndicator.IsVisible = true;
            Content = new StackLayout { Children = { ActivityIndicator } };
        }

        /// <summary>
        /// Loads the page again with the intent it has.
        /// </summary>
        protected void Reload()
        {
            SetIntent(Intent);
        }

        public Task DisplayAlert(Localization.AlertLocalization alert)
        {
            return DisplayAlert(alert.Title, alert.Text, alert.ConfirmButton);
        }

        /// <summary>
        /// A toolbar button showing the current location; unless locked, it opens the locations
        /// page, and the page reloads when it appears again with another location.
        /// </summary>
        protected Button GetToolbarLocationsButton(bool isLocked)
        {
            _toolbarLocation = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current;

            return new Button
            {
                StyleClass = new[] { "ToolbarLayoutButtonToolbarCircleButton" },
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = _toolbarLocation?.NameCode,
                Command = isLocked ? null : new PushNavigationCommand<LocationsPage>(Navigation)
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var location = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current;

            if (ToolbarLocationsButton != null && location != _toolbarLocation)
            {
                _toolbarLocation = location;
                ToolbarLocationsButton.Text = location?.NameCode;
                Reload();
            }
        }
    }
}
