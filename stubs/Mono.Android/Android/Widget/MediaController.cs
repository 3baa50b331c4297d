// Stands in for Mono.Android's Android.Widget.MediaController: play and pause controls for a player.
using Android.Content;

namespace Android.Widget
{
    public class MediaController : FrameLayout
    {
        public MediaController(Context context)
            : base(context)
        {
        }

        public IMediaPlayerControl MediaPlayer { get; private set; }

        public void SetMediaPlayer(IMediaPlayerControl player)
        {
            MediaPlayer = player;
        }

        public interface IMediaPlayerControl
        {
            void Start();

            void Pause();
        }
    }
}
