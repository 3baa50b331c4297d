using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using App.Platform.Utils;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Web view for a page built by VideoNetworks.EmbedVideoCode. The page's player reports its
    /// state by navigating to player:// links, such as player://play?duration=30&amp;percent=0.5&amp;seconds=15;
    /// the view takes those in place of navigating and raises StatusChanged.
    /// </summary>
    public class EmbeddedVideoWebView : WebView
    {
        private const string PlayerScheme = "player://";

        private static readonly Dictionary<string, VideoNetworksStatus> Statuses = new Dictionary<string, VideoNetworksStatus>
        {
            { "loaded", VideoNetworksStatus.Loaded },
            { "start", VideoNetworksStatus.Start },
            { "play", VideoNetworksStatus.Play },
            { "pause", VideoNetworksStatus.Pause },
            { "ended", VideoNetworksStatus.Ended },
            { "getcurrenttime", VideoNetworksStatus.Playing }
        };

        public EmbeddedVideoWebView()
        {
            Navigating += OnNavigating;
        }

        public event Action<VideoNetworksStatus> StatusChanged;

        /// <summary>
        /// Playing position in seconds.
        /// </summary>
        public float Seconds { get; private set; }

        /// <summary>
        /// Length of the video in seconds.
        /// </summary>
        public float Duration { get; private set; }

        /// <summary>
        /// Playing position as a fraction of the length, from 0 to 1.
        /// </summary>
        public float Percent { get; private set; }

        /// <summary>
        /// Moves the player to the given fraction of the video, from 0 to 1.
        /// </summary>
        public void SetCurrentPercent(float percent)
        {
            Eval("player.setCurrentTime(" + (percent * Duration).ToString(CultureInfo.InvariantCulture) + ");");
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url == null || !e.Url.StartsWith(PlayerScheme, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            e.Cancel = true;
            var uri = new Uri(e.Url);
            var values = uri.Query.TrimStart('?')
                            .Split('&', StringSplitOptions.RemoveEmptyEntries)
                            .Select(pair => pair.Split('='))
                            .Where(pair => pair.Length == 2)
                            .GroupBy(pair => pair[0])
                            .ToDictionary(group => group.Key, group => group.First()[1]);

            // "duration" and "getcurrenttime" carry their value as time.
            if (uri.Host == "duration")
            {
                Duration = Read(values, "time", Duration);
            }
            else if (uri.Host == "getcurrenttime")
            {
                Seconds = Read(values, "time", Seconds);
            }

            Duration = Read(values, "duration", Duration);
            Seconds = Read(values, "seconds", Seconds);
            Percent = Read(values, "percent", Duration > 0 ? Seconds / Duration : 0);

            if (Statuses.TryGetValue(uri.Host, out var status))
            {
                StatusChanged?.Invoke(status);
            }
        }

        private static float Read(Dictionary<string, string> values, string key, float fallback)
        {
            return values.TryGetValue(key, out var text) &&
                   float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
                ? value
                : fallback;
        }
    }
}
