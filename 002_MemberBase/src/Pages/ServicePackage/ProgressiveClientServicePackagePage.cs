/*
 * Restyles the base page's title and buy button and arranges the package details below a 16:9
 * cover band filled with the current club's default cover image. After each load it upper-cases
 * the title when configured. The first load whose package has a video file lays a SmartVideoView
 * over that band. The _videoView field is the only state, and it keeps later loads from adding a
 * second video.
 */
using System.Collections.Generic;
using App.Platform.Forms;
using App.Platform.Forms.Extensions;
using App.Platform.Ioc;
using FFImageLoading.Forms;
using Member.Base.Services;
using Xamarin.Forms;

namespace Member.Base.Pages.ServicePackage
{
    /// <summary>
    /// Variant layout with a 16:9 cover image on top, the details filling the rest of the page and
    /// the buy button in the bottom bar.
    /// </summary>
    public class ProgressiveClientServicePackagePage : ClientServicePackagePage
    {
        /// <summary>
        /// Null until the video overlay is added; a non-null value is what stops a later load from
        /// adding another.
        /// </summary>
        private SmartVideoView _videoView;

        /// <summary>
        /// The base SetupLayout is not called. The title, expiration, price, description and
        /// buy-button views are used as the base page provides them; this method only restyles and
        /// arranges them.
        /// </summary>
        protected override void SetupLayout()
        {
            TitleLabel.StyleClass = new List<string> { "ProgressiveBold" };
            // Appended with a leading space, so the id the title already had is kept alongside the
            // marker.
            TitleLabel.ClassId += " ProgressiveBold";

            BuyButtonLayout.StyleClass = new List<string> { "ProgressiveBottomStackLayout" };
            BuyButtonLayout.ClassId = "ProgressiveBottomLayout";

            Content = new RelativeLayout
            {
                Children =
                {
                    new CachedImage
                    {
                        // Read once, when the layout is built, from the session's current club
                        // settings. Source is null when there are no current club settings.
                        Source = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings?.TrainerDefaultCoverWallUrl,
                        Aspect = Aspect.AspectFill,
                    }.AddToRelativeLayout(parent => 0, parent => 0, parent => parent.Width, parent => parent.Width / 16 * 9),

                    new StackLayout
                    {
                        StyleClass = new List<string> { "StackLayoutLabelsLayout" },
                        ClassId = "LabelsLayout",
                        Children =
                        {
                            TitleLabel,
                            ExpirationLayout,
                            PriceStackLayout,
                            new ContentView { StyleClass = new List<string> { "Separator" }, ClassId = "Separator", StyleId = "Separator" },
                            new ScrollView { ClassId = "Scroller", Content = DescriptionLabel },
                            BuyButtonLayout,
                        },
                    }.AddToRelativeLayout(parent => 0, parent => parent.Width / 16 * 9, parent => parent.Width, parent => parent.Height - parent.Width / 16 * 9),
                }
            };
        }

        protected override void OnPageLoaded()
        {
            // The base runs first, so the title text is already set before it is upper-cased
            // below.
            base.OnPageLoaded();

            if (Model == null)
                return;

            TitleLabel.Text = UIConfig.ToUpperIfConfigured(TitleLabel.Text);

            // The package's video, when present, is laid over the cover in the same 16:9 slot,
            // with the package image as its thumbnail; a reload adds it only once.
            if (_videoView == null && Model.ServicePackage.Video?.FileUrl != null && Content is RelativeLayout layout)
            {
                _videoView = new SmartVideoView
                {
                    ThumbnailUrl = Model.ServicePackage.ServicePackageImageUrl,
                    Url = Model.ServicePackage.Video.FileUrl,
                };
                // The video is added after the cover image and the details, so it is the last
                // child and is drawn over the cover in the same band. If Content is no longer a
                // RelativeLayout, no video is added.
                layout.Children.Add(_videoView.AddToRelativeLayout(parent => 0, parent => 0, parent => parent.Width, parent => parent.Width / 16 * 9));
            }
        }
    }
}
