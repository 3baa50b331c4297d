// Stands in for Mono.Android's Android.Media.MediaPlayer: a player's volume, looping and position; there is no sound or picture here, so the position is the time played.
using System;
using System.Diagnostics;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private readonly Stopwatch played = new Stopwatch();

        /// <summary>
        /// Raised when playback fails. Nothing decodes here, so playback never fails and no handler
        /// is kept.
        /// </summary>
        public event EventHandler<ErrorEventArgs> Error
        {
            add
            {
            }
            remove
            {
            }
        }

        public bool Looping { get; set; }

        public float LeftVolume { get; private set; } = 1f;

        public float RightVolume { get; private set; } = 1f;

        public int CurrentPosition => (int) played.ElapsedMilliseconds;

        /// <summary>
        /// -1, Android's answer when the duration is not known: no media is read here.
        /// </summary>
        public int Duration => -1;

        public void SetVolume(float leftVolume, float rightVolume)
        {
            LeftVolume = leftVolume;
            RightVolume = rightVolume;
        }

        public void Start()
        {
            played.Start();
        }

        public void Pause()
        {
            played.Stop();
        }

        public void Stop()
        {
            played.Reset();
        }

        public interface IOnPreparedListener
        {
            void OnPrepared(MediaPlayer mp);
        }

        public class ErrorEventArgs : EventArgs
        {
        }
    }
}
