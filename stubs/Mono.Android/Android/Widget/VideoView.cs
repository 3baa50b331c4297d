// Stands in for Mono.Android's Android.Widget.VideoView: plays a video through a MediaPlayer; nothing is decoded here, so a source is ready at once.
using Android.Content;
using Android.Media;
using Android.Views;

namespace Android.Widget
{
    public class VideoView : View, MediaController.IMediaPlayerControl
    {
        private MediaPlayer player;
        private MediaPlayer.IOnPreparedListener preparedListener;

        public VideoView(Context context)
            : base(context)
        {
        }

        public Android.Net.Uri VideoUri { get; private set; }

        public MediaController MediaController { get; private set; }

        public void SetOnPreparedListener(MediaPlayer.IOnPreparedListener l)
        {
            preparedListener = l;
        }

        public void SetMediaController(MediaController controller)
        {
            MediaController = controller;
        }

        public void SetVideoPath(string path)
        {
            SetVideoURI(Android.Net.Uri.Parse(path));
        }

        /// <summary>
        /// Drops the previous player and prepares a new one for the source, telling the prepared
        /// listener.
        /// </summary>
        public void SetVideoURI(Android.Net.Uri uri)
        {
            StopPlayback();
            VideoUri = uri;
            player = new MediaPlayer();
            preparedListener?.OnPrepared(player);
        }

        public void Start()
        {
            player?.Start();
        }

        public void Pause()
        {
            player?.Pause();
        }

        public void StopPlayback()
        {
            player?.Stop();
            player = null;
        }
    }
}
