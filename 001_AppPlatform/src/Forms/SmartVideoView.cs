using App.Platform.Forms.Controls;
using App.Platform.Utils;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// Plays the video at Url: a Vimeo or YouTube link in their embedded web player, any other
    /// link in the native player. The native player shows ThumbnailUrl until the video plays,
    /// which starts on a tap, full screen.
    /// </summary>
    public class SmartVideoView : ContentView
    {
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(nameof(Url), typeof(string), typeof(SmartVideoView),
                                    propertyChanged: (b, o, n) => ((SmartVideoView)b).UpdateContent());

        public static readonly BindableProperty ThumbnailUrlProperty =
            BindableProperty.Create(nameof(ThumbnailUrl), typeof(string), typeof(SmartVideoView),
                                    propertyChanged: (b, o, n) => ((SmartVideoView)b).UpdateContent());

        public static readonly BindableProperty IsLoopEnabledProperty =
            BindableProperty.Create(nameof(IsLoopEnabled), typeof(bool), typeof(SmartVideoView),
                                    propertyChanged: (b, o, n) => ((SmartVideoView)b).UpdateContent());

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public string ThumbnailUrl
        {
            get => (string)GetValue(ThumbnailUrlProperty);
            set => SetValue(ThumbnailUrlProperty, value);
        }

        public bool IsLoopEnabled
        {
            get => (bool)GetValue(IsLoopEnabledProperty);
            set => SetValue(IsLoopEnabledProperty, value);
        }

        private void UpdateContent()
        {
            var thumbnail = new Image { ClassId = "Thumbnail", Source = ThumbnailUrl, Aspect = Aspect.AspectFill };
            if (string.IsNullOrEmpty(Url))
            {
                Content = thumbnail;
                return;
            }

            // Width and height of -1 make the embedded player fill the view.
            var html = VideoNetworks.EmbedVideoCode(Url, -1, -1, IsLoopEnabled);
            if (html != string.Empty)
            {
                Content = new WebView { Source = new HtmlWebViewSource { Html = html, BaseUrl = Url } };
                return;
            }

            var video = new VideoView { PlayFullscreen = true };
            var url = Url;
            var loop = IsLoopEnabled;
            video.PlayerReady += () => video.Playback.Playing += () => thumbnail.IsVisible = false;
            thumbnail.GestureRecognizers.Add(new TapGestureRecognizer
            {
                // Before the renderer has set Playback there is no player, and the tap does nothing.
                Command = new Command(() =>
                {
                    if (video.Playback != null)
                    {
                        video.Playback.Loop = loop;
                        video.Playback.Play(url);
                    }
                })
            });
            Content = new Grid { Children = { video, thumbnail } };
        }
    }
}
