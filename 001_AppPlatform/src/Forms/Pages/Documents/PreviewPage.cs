/*
 * Pages that preview a document described by a PreviewPageIntent. The abstract base adds a star
 * toggle and an opened marker to the toolbar, both driven by the intent's callbacks, and
 * MarkAsOpened reports the open back through SetOpened. One subclass downloads the file with
 * progress, swaps the progress layout for a QuickLookView and lets the user share the local copy.
 * The other shows the URL through a hosted document viewer in a WebView.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Utils;
using Xamarin.Forms;
using System.Threading.Tasks;
using App.Platform.Providers;

namespace App.Platform.Forms.Pages.Documents
{
    /// <summary>
    /// Carries what a preview needs. The star and opened callbacks are optional, and each toolbar
    /// button is created only when its query callback is set.
    /// </summary>
    public class PreviewPageIntent
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public bool AllowPDFSharing { get; set; } = true;
        public Func<bool> IsStarred { get; set; }
        public Action ToggleStarred { get; set; }
        public Func<bool> IsOpened { get; set; }
        public String CoverImageSource { get; set; }
        public Action SetOpened { get; set; }
    }

    public abstract class PreviewPage : AsyncPage<PreviewPageIntent>
    {
        protected Button toolbarStarButton;
        protected Button toolbarOpenedButton;

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            // The button calls ToggleStarred without a null check, so an intent that sets
            // IsStarred must also set ToggleStarred.
            if (Intent.IsStarred != null)
            {
                toolbarStarButton = new Button
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                UpdateStarButton();
                // After each toggle the style is read back from IsStarred instead of being flipped
                // locally, so the button matches whatever state the callback stored.
                toolbarStarButton.Command = new Command(() =>
                {
                    Intent.ToggleStarred();
                    UpdateStarButton();
                });
                ToolbarElements.Add(toolbarStarButton);
            }
            if (Intent.IsOpened != null)
            {
                toolbarOpenedButton = new Button
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                ToolbarElements.Add(toolbarOpenedButton);
            }
        }

        protected void MarkAsOpened()
        {
            Intent.SetOpened?.Invoke();
            // In QuickLookPreviewPage with sharing allowed, this field holds the share button
            // created after base.OnPageLoaded, so that button is the one that gets the ClassId.
            if (toolbarOpenedButton != null)
            {
                toolbarOpenedButton.ClassId = "ReadFilterReadButton";
            }
        }

        private void UpdateStarButton()
        {
            // SetStyleClass replaces the list because the filled and empty names differ, so after
            // each toggle the button has exactly one of them.
            toolbarStarButton.SetStyleClass(Intent.IsStarred() ? "ToolbarLayoutButtonFilledToolbarStarButton" : "ToolbarLayoutButtonEmptyToolbarStarButton");
        }
    }

    public class QuickLookPreviewPage : PreviewPage
    {
        public string LocalFilePath { get; set; }
        protected QuickLookView QuickLookView { get; set; }
        protected Label TextLabel { get; set; }
        protected ProgressBar ProgressBar { get; set; }
        protected Task<string> fileDownloadTask;

        /// <summary>
        /// Shows a centred downloading label and a progress bar at zero until the file is ready.
        /// QuickLookView is created only when it is not already set, so a subclass can supply its
        /// own before this runs.
        /// </summary>
        protected override void SetupUI()
        {
            TextLabel = new Label
            {
                Text = Resolver.Resolve<ILocalization>().PreviewPage?.Downloading ?? "Downloading...",
                HorizontalTextAlignment = TextAlignment.Center,
            };
            ProgressBar = new ProgressBar
            {
                Progress = 0,
            };

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(10, 10, 10, 10),
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            TextLabel,
                            ProgressBar,
                        },
                    }
                },
            };

            if (QuickLookView == null) QuickLookView = new QuickLookView();
        }

        protected override Task LoadPageAsync()
        {
            Title = Intent?.Title;
            // The download is started but not awaited: the page load continues and OnAppearing
            // handles the result. Progress callbacks are posted to the main thread before they
            // touch the bar.
            fileDownloadTask =  Resolver.Resolve<FileDownloader>().DownloadFile(Intent.Url, (progress) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ProgressBar.Progress = progress;
                });
            });
            return base.LoadPageAsync();
        }

        /// <summary>
        /// The base adds the star and opened buttons first. With sharing allowed,
        /// toolbarOpenedButton is then pointed at the new share button.
        /// </summary>
        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            if (Intent.AllowPDFSharing)
            {
                toolbarOpenedButton = new Button
                {
                    Command = new Command(OnShareAction)
                };
                toolbarOpenedButton.SetStyleClass("ToolbarOpenedButton");
                ToolbarElements.Add(toolbarOpenedButton);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on any outcome. If the download faulted or was cancelled, the error is shown in
            // the label and the view is never swapped.
            fileDownloadTask.ContinueWith(s =>
            {
                if (s.IsFaulted || s.IsCanceled)
                {
                    // A cancelled task carries no exception, so it falls back to the fixed
                    // message.
                    var message = s.Exception?.GetBaseException().Message ?? "Download failed.";
                    Device.BeginInvokeOnMainThread(() => TextLabel.Text = message);
                    return;
                }
                LocalFilePath = s.Result;
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The view takes the outer layout's current height before the children are
                    // cleared, so it fills the area where the progress section sat.
                    var stackLayout = Content as StackLayout;
                    QuickLookView.FilePath = LocalFilePath;
                    QuickLookView.HeightRequest = stackLayout.Height;
                    stackLayout.Children.Clear();
                    stackLayout.Children.Add(QuickLookView);

                    Title = Intent.Title;
                    MarkAsOpened();
                });
            });

        }

        /// <summary>
        /// Does nothing until a successful download has set LocalFilePath.
        /// </summary>
        private async void OnShareAction()
        {
            if (string.IsNullOrEmpty(LocalFilePath)) return;
            await Share.RequestAsync(new ShareMultipleFilesRequest
            {
                Files = new List<ShareFile> { new ShareFile(LocalFilePath) }
            });
        }
    }

    public class WebViewPreviewPage : PreviewPage
    {
        protected WebView WebView { get; set; }

        /// <summary>
        /// This page builds its WebView in its own constructor, so WebView exists before
        /// OnPageLoading sets its source.
        /// </summary>
        public WebViewPreviewPage()
        {
            SetupUI();
        }
        protected override void SetupUI()
        {
            WebView = new WebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            Content = new StackLayout
            {
                Children =
                {
                    WebView
                },
            };
        }

        protected override void OnPageLoading()
        {
            base.OnPageLoading();
            if (!string.IsNullOrEmpty(Intent.Url))
            {
                // The document URL is escaped so that it sits inside one query parameter of the
                // viewer URL. For example, a space becomes %20 and an ampersand %26, so the
                // document's own query string is not split off. An empty Url sets no source and
                // does not mark the document as opened.
                WebView.Source = new UrlWebViewSource
                {
                    Url = $"https://docs.google.com/viewer?url={Uri.EscapeDataString(Intent.Url)}"
                };
                Title = Intent.Title;
                MarkAsOpened();
            }
        }
    }
}
