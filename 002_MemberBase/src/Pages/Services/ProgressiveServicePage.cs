/*
 * Rearranges the service page's own controls into a RelativeLayout: the service picture fills a
 * 16:9 band at the top, and the details, loading indicator and classes button sit in a stack
 * taking the rest of the height. After the base fills the page from the loaded service, the title
 * is upper-cased when configured. The first load whose service has a video URL also lays a
 * SmartVideoView over the picture band. The _videoView field records that overlay.
 */
using System.Collections.Generic;
using App.Platform.Forms;
using App.Platform.Forms.Extensions;
using Xamarin.Forms;

namespace Member.Base.Pages.Services
{
    /// <summary>
    /// Variant layout with the service picture in a 16:9 slot on top, the details below it and the
    /// classes button in the bottom bar.
    /// </summary>
    public class ProgressiveServicePage : ServicePage
    {
        /// <summary>
        /// Null until the video overlay is added, and is checked so that a later load does not add
        /// another one.
        /// </summary>
        private SmartVideoView _videoView;

        /// <summary>
        /// The base SetupLayout is not called, so its plain stack layout is never built. The
        /// picture, labels, indicator and button come from ServicePage.SetupControls.
        /// </summary>
        protected override void SetupLayout()
        {
            TitleLabel.StyleClass = new List<string> { "ProgressiveBold" };
            TitleLabel.ClassId += " ProgressiveBold";
            // Only the style changes. The button keeps its base command and stays hidden until
            // ServicePage.OnPageLoaded sets it visible.
            ClassesButton.StyleClass = new List<string> { "ProgressiveBottomLayoutButton" };

            // With a width of 400 the picture band is 400 / 16 * 9 = 225 tall, and the details
            // start at y = 225 with the parent height minus 225 as their height.
            Content = new RelativeLayout
            {
                Children =
                {
                    ServiceImage.AddToRelativeLayout(parent => 0, parent => 0, parent => parent.Width, parent => parent.Width / 16 * 9),

                    new StackLayout
                    {
                        StyleClass = new List<string> { "StackLayoutLabelsLayout" },
                        ClassId = "LabelsLayout",
                        Children =
                        {
                            TitleLabel,
                            new StackLayout { ClassId = "ServiceSummary", Children = { DurationLabel, GroupSizeLabel } },
                            new ContentView { StyleClass = new List<string> { "Separator" }, ClassId = "Separator", StyleId = "Separator" },
                            new ScrollView { ClassId = "Scroller", Content = DescriptionLabel },
                            ActivityIndicator,
                            new StackLayout
                            {
                                StyleClass = new List<string> { "ProgressiveBottomStackLayout" },
                                ClassId = "ProgressiveBottomLayout",
                                Children = { ClassesButton }
                            }
                        }
                    }.AddToRelativeLayout(parent => 0, parent => parent.Width / 16 * 9, parent => parent.Width, parent => parent.Height - parent.Width / 16 * 9),
                }
            };
        }

        protected override void OnPageLoaded()
        {
            // ServicePage.OnPageLoaded calls OnPageFailed when no service matched ModelId, so the
            // same null check below stops here too.
            base.OnPageLoaded();

            if (Model == null)
                return;

            TitleLabel.Text = UIConfig.ToUpperIfConfigured(TitleLabel.Text);

            // A video, when present, is laid over the picture in the same 16:9 slot, with the
            // picture as its thumbnail; a reload adds it only once.
            if (_videoView == null && !string.IsNullOrEmpty(Model.VideoUrl) && Content is RelativeLayout layout)
            {
                // ServicePage hides the picture when ServiceImageUrl is empty, but a video URL
                // alone is enough to add the overlay, with that empty thumbnail URL.
                _videoView = new SmartVideoView
                {
                    ThumbnailUrl = Model.ServiceImageUrl,
                    Url = Model.VideoUrl,
                };
                // The overlay is the last child, so it is drawn over the picture in the same band.
                layout.Children.Add(_videoView.AddToRelativeLayout(parent => 0, parent => 0, parent => parent.Width, parent => parent.Width / 16 * 9));
            }
        }
    }
}
