using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Native video player. The platform renderer sets Playback and then calls NotifyPlayerReady;
    /// from then on the video is played through Playback.
    /// </summary>
    public class VideoView : View
    {
        public interface IPlayback
        {
            event Action Playing;

            bool Loop { get; set; }

            void Play(string url);
        }

        public event Action PlayerReady;

        public bool PlayFullscreen { get; set; }

        public bool ShowControls { get; set; }

        public IPlayback Playback { get; set; }

        public void NotifyPlayerReady()
        {
            PlayerReady?.Invoke();
        }
    }
}
