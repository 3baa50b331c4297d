/*
 * Registered as the provider for AnnouncementPage, this page replaces the base layout with a
 * looping video on top, a separator, and a scrollable bottom area. Only the bottom area switches
 * between the loading indicator, the loaded title, subtitle and description, and the failure view.
 * The video height follows the root layout so that it stays at 16:9. When the page loads, the
 * model's thumbnail and URL are passed to the video.
 */
using System;
using Xamarin.Forms;
using App.Platform.Ioc;
using App.Platform.Forms;
using System.Net.Http;
using Member.Base.Api.Controllers.Media;

namespace Member.Base.Pages.Announcement
{
    [ProvidesAttribute(typeof(AnnouncementPage))]
    public class EscapeAnnouncementPage : AnnouncementPage
    {
        public StackLayout BottomLayout { get; set; }
        public View Separator { get; set; }
        public ScrollView BottomScrollView { get; set; }
        /// <summary>
        /// Created at construction so it exists before any layout step, and it loops playback.
        /// </summary>
        public SmartVideoView VideoView { get; set; } = new SmartVideoView
        {
            IsLoopEnabled = true
        };

        protected override void SetupControls()
        {
            base.SetupControls();

            // Must exist before SetupLayout, which assigns its Content.
            BottomScrollView = new ScrollView
            {
                ClassId = "BottomScroller",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            BottomLayout = new StackLayout
            {
                StyleClass = new string[] { "StackLayoutStackLayoutText" },
                ClassId = "Text",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Relies on SetupControls having run first; otherwise BottomScrollView is null here.
            BottomScrollView.Content = BottomLayout;

            Separator = new StackLayout { StyleClass = new[] { "Separator" }, ClassId = "Separator", StyleId = "Separator" };

            Content = new StackLayout
            {
                StyleClass = new[] { "StackLayout" },
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            VideoView
                        }
                    },
                    Separator,
                    BottomScrollView

                },
            };

            (Content as StackLayout).LayoutChanged += OnRootStackLayoutChanged;
        }

        /// <summary>
        /// Recomputes the video height on every layout change of the root, so rotation or resize
        /// keeps the 16:9 ratio.
        /// </summary>
        protected virtual void OnRootStackLayoutChanged(object sender, EventArgs args)
        {
            var stackLayout = Content as StackLayout;
            // Uses the inner width: for width 400 and padding 10 on each side, the height is 380 /
            // 16 × 9 = 213.75.
            VideoView.HeightRequest = (stackLayout.Width - stackLayout.Padding.Left - stackLayout.Padding.Right) / 16d * 9d;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            VideoView.ThumbnailUrl = Model.ThumbnailUrl;
            VideoView.Url = Model.Url;
        }

        /// <summary>
        /// The three state layouts touch only BottomLayout, so the video and separator stay in
        /// place; they need SetupLayout to have created BottomLayout first.
        /// </summary>
        protected override void SetupLoadingLayout()
        {
            // Clearing first keeps state views from stacking when the state changes more than
            // once.
            BottomLayout.Children.Clear();

            BottomLayout.Children.Add(ActivityIndicator);
        }

        protected override void SetupLoadedLayout()
        {
            BottomLayout.Children.Clear();

            BottomLayout.Children.Add(new StackLayout
            {
                ClassId = "TitleLayout",
                Children =
                {
                    TitleLabel,
                    SubtitleLabel
                }
            });
            BottomLayout.Children.Add(new StackLayout
            {
                ClassId = "DescriptionLayout",
                Children =
                {
                    DescriptionLabel
                }
            });
        }

        /// <summary>
        /// Shows the failure view in the bottom area only, leaving the video visible.
        /// </summary>
        protected override void SetupFailedLayout()
        {
            BottomLayout.Children.Clear();

            BottomLayout.Children.Add(PageLoadFailedView);
        }
    }
}
