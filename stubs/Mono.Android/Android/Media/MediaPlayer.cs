// Stands in for Mono.Android's Android.Media.MediaPlayer: plays one file (a path, an asset or a content URI) for as long as TagLib# reads it to last; nothing sounds here, so playing is the time passing. What starts, pauses and stops is written to standard output.
using System;
using System.Diagnostics;
using System.Threading;
using Android.Content;
using Android.Content.Res;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private readonly Stopwatch played = new Stopwatch();

        /// <summary>
        /// Completion is raised on the main thread when the player was made there, as Android
        /// raises it on the player's looper.
        /// </summary>
        private readonly SynchronizationContext looper = SynchronizationContext.Current;

        private Timer end;
        private string path;

        /// <summary>
        /// What is playing, as written: the path, the asset's name or the song's file name. The
        /// VideoView stand-in's player is given none: it fetches nothing and writes nothing.
        /// </summary>
        private string source;

        /// <summary>
        /// Between Start and Stop or the end, paused or not.
        /// </summary>
        private bool started;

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

        /// <summary>
        /// Raised when the file has played to its end, unless Looping.
        /// </summary>
        public event EventHandler Completion;

        public bool Looping { get; set; }

        public float LeftVolume { get; private set; } = 1f;

        public float RightVolume { get; private set; } = 1f;

        public bool IsPlaying => played.IsRunning;

        public int CurrentPosition => (int) played.ElapsedMilliseconds;

        /// <summary>
        /// The prepared file's length in milliseconds; -1, Android's answer when it is not known,
        /// before Prepare.
        /// </summary>
        public int Duration { get; private set; } = -1;

        public void SetVolume(float leftVolume, float rightVolume)
        {
            LeftVolume = leftVolume;
            RightVolume = rightVolume;
        }

        public void SetDataSource(string path)
        {
            this.path = path;
            source = path;
        }

        public void SetDataSource(AssetFileDescriptor afd)
        {
            path = afd.Path;
            source = afd.Name;
        }

        /// <summary>
        /// A content URI is opened through the context's ContentResolver, as on Android.
        /// </summary>
        public void SetDataSource(Context context, Android.Net.Uri uri)
        {
            var afd = context.ContentResolver.OpenAssetFileDescriptor(uri, "r");
            SetDataSource(afd);
            afd.Close();
        }

        /// <summary>
        /// Reads the file's length; a file that is not audio throws, as it fails to prepare on
        /// Android.
        /// </summary>
        public void Prepare()
        {
            using (var file = TagLib.File.Create(path))
            {
                Duration = (int) file.Properties.Duration.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Plays on from a pause, or from the beginning; a player that plays already goes on.
        /// </summary>
        public void Start()
        {
            lock (played)
            {
                if (played.IsRunning)
                {
                    return;
                }

                if (!started)
                {
                    played.Reset();
                }

                started = true;
                Write("start");
                played.Start();
                if (Duration >= 0)
                {
                    end = new Timer(_ => Ended(), null, Math.Max(0, Duration - played.ElapsedMilliseconds), Timeout.Infinite);
                }
            }
        }

        public void Pause()
        {
            lock (played)
            {
                if (!played.IsRunning)
                {
                    return;
                }

                played.Stop();
                end?.Dispose();
                Write("pause");
            }
        }

        public void Stop()
        {
            lock (played)
            {
                end?.Dispose();
                played.Reset();
                if (started)
                {
                    Write("stop");
                }

                started = false;
            }
        }

        public void Release()
        {
            end?.Dispose();
        }

        private void Ended()
        {
            lock (played)
            {
                if (!played.IsRunning)
                {
                    return;
                }

                if (Looping)
                {
                    played.Restart();
                    end = new Timer(_ => Ended(), null, Duration, Timeout.Infinite);
                    return;
                }

                played.Stop();
                started = false;
            }

            if (looper == null)
            {
                Completion?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                looper.Post(_ => Completion?.Invoke(this, EventArgs.Empty), null);
            }
        }

        private void Write(string what)
        {
            if (source != null)
            {
                Console.WriteLine($"[media] {what} {source}");
            }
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
