using System.Collections.Generic;
using App.Platform.Media.Audio;

namespace App.Platform.Droid.Media.Audio
{
    /// <summary>
    /// Plays songs of the device's music library by their ids.
    /// </summary>
    public class MusicPlayer : IMusicPlayer
    {
        /// <summary>
        /// The queue made last; null before the first.
        /// </summary>
        public MusicQueue Queue { get; private set; }

        public IMusicQueue CreateQueueFromLibraryItems(IEnumerable<string> ids)
        {
            Queue = new MusicQueue(ids);
            return Queue;
        }
    }
}
