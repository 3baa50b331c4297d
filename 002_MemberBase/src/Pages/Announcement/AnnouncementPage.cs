/*
 * Shows one announcement: its title, an embedded video or page built from its URL in a web view,
 * and its description. LoadPageAsync fetches the announcement by the intent's id and caches it,
 * or, when the request fails and offline mode is allowed, reads it from the cache. Either way it
 * then marks the announcement as opened. OnPageLoaded fills the controls from Model and styles the
 * optional toolbar star button. ToggleStarred updates the star on the server and re-runs
 * OnPageLoaded to refresh the page. Two static flags decide which toolbar buttons SetupToolbar
 * adds.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.DatabaseService;
using App.Platform.Utils;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.Announcement;
using Xamarin.Forms;

namespace Member.Base.Pages.Announcement
{
    public class AnnouncementPage : AsyncContentPageWithIntent<Api.Models.Serialize.Announcement.Index>
    {
        public Label TitleLabel { get; set; }
        public Label SubtitleLabel { get; set; }
        public ExtendedWebView WebView { get; set; }
        public Label DescriptionLabel { get; set; }
        public LoadingStackLayout ToolbarStarButtonLoadingStackLayout { get; set; }
        protected Show Model { get; set; }
        /// <summary>
        /// These static flags apply to every instance and are read when SetupToolbar runs.
        /// </summary>
        public static bool ShouldShowStarButtonInToolbar = false;
        public static bool ShouldShowReadFilterInToolbar = false;

        protected override void SetupControls()
        {
            base.SetupControls();

            TitleLabel = new Label
            {
                StyleClass = new[] { "StackLayoutLabelTitleLabel" },
                ClassId = "TitleLabel"
            };
            SubtitleLabel = new Label
            {
                ClassId = "SubtitleLabel"
            };
            SubtitleLabel.SetStyleClass("StackLayoutLabelSubtitleLabel");
            WebView = new ExtendedWebView();
            DescriptionLabel = new Label
            {
                StyleClass = new[] { "StackLayoutLabelDescriptionLabel" },
                ClassId = "DescriptionLabel"
            };
        }

        protected override void SetupLoadingLayout() 
        {
            DefaultLoadingLayout();
        }

        protected override void SetupLoadedLayout()
        {
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            TitleLabel,
                            WebView
                        }
                    },
                    DescriptionLabel
                }
            };

            (Content as StackLayout).LayoutChanged += (sender, e) => { 
                // Keeps the web view at a 16:9 ratio of the content width minus horizontal
                // padding, recalculated on every layout change. Example: width 360 with padding 10
                // on each side gives 340, and 340 / 16 × 9 = 191.25.
                var contentWidth = (Content as StackLayout).Width;
                var webViewWidth = contentWidth - (Content as StackLayout).Padding.Left - (Content as StackLayout).Padding.Right;
                var webViewHeight = webViewWidth/16*9;

                WebView.HeightRequest = webViewHeight;
            };

        }

        protected override async Task LoadPageAsync()
        {
            var repo = Resolver.Resolve<IRepository>();
            var response = await new AnnouncementsController().ShowAsync(Intent.Id);

            if (response.StatusCode == StatusCode.Completed)
            {
                Model = response.Announcement;
                // The saved copy is what the offline branch reads back by the same id.
                repo.Save(Model);
            }
            else if (Resolver.Resolve<IConfiguration>().AllowOfflineMode)
            {
                Model = repo.Get<Show>(Intent.Id);
            }
            Model.SetOpened(opened: true);
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            TitleLabel.Text = Model.Name;
            SubtitleLabel.Text = Model.SubTitle;
            DescriptionLabel.Text = Model.Description;
            // The embed code gets twice the web view's current width and height. A null URL is
            // passed to the embed call as an empty string, while BaseUrl keeps the raw value.
            WebView.Source = new HtmlWebViewSource { 
                Html = VideoNetworks.EmbedVideoCode(Model.Url ?? "",
                (float)WebView.Width * 2, (float)WebView.Height * 2),
                BaseUrl = Model.Url
            };

            // The star button's StyleId, ClassId and StyleClass all switch together between the
            // filled and empty variants based on Model.Starred.
            if (ToolbarStarButton != null)
            {
                ToolbarStarButton.StyleId = Model.Starred
                    ? "Filled Toolbar Star Button"
                    : "Empty Toolbar Star Button";
                ToolbarStarButton.ClassId = Model.Starred
                    ? "FilledToolbarStarButton"
                    : "EmptyToolbarStarButton";

                ToolbarStarButton.StyleClass = new[] { Model.Starred
                    ? "ToolbarLayoutButtonFilledToolbarStarButton"
                    : "ToolbarLayoutButtonEmptyToolbarStarButton" };
            }
        }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            if (ShouldShowStarButtonInToolbar)
            {
                ToolbarStarButton = new Button
                {
                    StyleId = "Empty Toolbar Star Button",
                    ClassId = "EmptyToolbarStarButton",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Command = new Command(async () => {
                        await ToggleStarred();
                    })
                };

                // Only on iOS is the button wrapped in a LoadingStackLayout. On other platforms
                // the wrapper stays null, so ToggleStarred shows no loading state there.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    ToolbarStarButtonLoadingStackLayout = new LoadingStackLayout
                    {
                        Children =
                    {
                        ToolbarStarButton
                    }
                    };

                    // Both toolbar buttons are inserted at index 0, so when both flags are set the
                    // read-filter button ends up before the star button.
                    ToolbarElements.Insert(0, ToolbarStarButtonLoadingStackLayout);
                }
                else
                {
                    ToolbarElements.Insert(0, ToolbarStarButton);
                }

            }
            if (ShouldShowReadFilterInToolbar)
            {
                var readFilterReadButton = new Button
                {
                    ClassId = "ReadFilterReadButton"
                };
                ToolbarElements.Insert(0, readFilterReadButton);
            }
        }

        protected async Task ToggleStarred()
        {
            if (ToolbarStarButtonLoadingStackLayout != null) 
            {
                ToolbarStarButtonLoadingStackLayout.IsLoading = true;
            }

            // The request asks for the opposite of the current state, and Model is flipped only
            // once the server reports Completed. A failed call therefore leaves the star display
            // unchanged.
            var response = await new StarsController().StarAnnouncement(Model.Id, star: !Model.Starred);

            if (ToolbarStarButtonLoadingStackLayout != null) 
            {
                ToolbarStarButtonLoadingStackLayout.IsLoading = false;
            }

            if (response.StatusCode == StatusCode.Completed)
            {
                Model.Starred = !Model.Starred;
                // Re-running OnPageLoaded refreshes the star styling and also reassigns the labels
                // and the web view source.
                OnPageLoaded();
            }
        }

        private void ContentLayoutChanged(object sender, EventArgs e)
        {
            var content = Content as StackLayout;
            WebView.HeightRequest = (content.Width - content.Padding.Left - content.Padding.Right) / 16 * 9;
        }
    }
}
