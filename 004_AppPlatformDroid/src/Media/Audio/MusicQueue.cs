using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.Provider;
using App.Platform.Media.Audio;

namespace App.Platform.Droid.Media.Audio
{
    /// <summary>
    /// Songs of the device's music library, played in order from the first through the platform's
    /// media player; with Loop the first follows the last.
    /// </summary>
    public class MusicQueue : IMusicQueue
    {
        private readonly List<string> songIds;

        /// <summary>
        /// The song playing or paused; null before PlayAsync, after Stop and after the last song
        /// without Loop.
        /// </summary>
        private MediaPlayer player;

        public MusicQueue(IEnumerable<string> songIds)
        {
            this.songIds = songIds.ToList();
        }

        public bool Loop { get; set; }

        /// <summary>
        /// Plays from the first song; an empty queue plays nothing.
        /// </summary>
        public Task PlayAsync()
        {
            Stop();
            if (songIds.Count > 0)
            {
                Play(0);
            }

            return Task.CompletedTask;
        }

        public void Resume()
        {
            player?.Start();
        }

        public void Pause()
        {
            player?.Pause();
        }

        public void Stop()
        {
            player?.Stop();
            player?.Release();
            player = null;
        }

        /// <summary>
        /// A song is played by its media store id; when it ends the next one plays.
        /// </summary>
        private void Play(int index)
        {
            var song = new MediaPlayer();
            var uri = ContentUris.WithAppendedId(MediaStore.Audio.Media.ExternalContentUri, long.Parse(songIds[index]));
            song.SetDataSource(Android.App.Application.Context, uri);
            song.Completion += (sender, e) => Ended(song, index);
            song.Prepare();
            song.Start();
            player = song;
        }

        private void Ended(MediaPlayer song, int index)
        {
            // A song stopped before its end was raised is no longer the queue's.
            if (song != player)
            {
                return;
            }

            Stop();
            if (index + 1 < songIds.Count || Loop)
            {
                Play((index + 1) % songIds.Count);
            }
        }
    }
}
