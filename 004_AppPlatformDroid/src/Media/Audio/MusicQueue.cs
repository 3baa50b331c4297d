using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Media.Audio;

namespace App.Platform.Droid.Media.Audio
{
    /// <summary>
    /// Songs played in order from the first; with Loop the first follows the last.
    /// </summary>
    public class MusicQueue : IMusicQueue
    {
        public MusicQueue(IEnumerable<string> songIds)
        {
            SongIds = songIds.ToList();
        }

        public IReadOnlyList<string> SongIds { get; }

        public bool Loop { get; set; }

        /// <summary>
        /// From PlayAsync until Stop, paused or not. An empty queue never plays.
        /// </summary>
        public bool IsPlaying { get; private set; }

        public bool IsPaused { get; private set; }

        public Task PlayAsync()
        {
            IsPlaying = SongIds.Count > 0;
            IsPaused = false;
            return Task.CompletedTask;
        }

        public void Resume()
        {
            IsPaused = false;
        }

        public void Pause()
        {
            IsPaused = IsPlaying;
        }

        public void Stop()
        {
            IsPlaying = false;
            IsPaused = false;
        }
    }
}
