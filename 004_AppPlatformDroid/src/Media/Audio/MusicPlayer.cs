using System.Collections.Generic;
using App.Platform.Media.Audio;

namespace App.Platform.Droid.Media.Audio
{
    /// <summary>
    /// Plays songs of the device's music library by their ids.
    /// </summary>
    public class MusicPlayer : IMusicPlayer
    {
        public IMusicQueue CreateQueueFromLibraryItems(IEnumerable<string> ids)
        {
            return new MusicQueue(ids);
        }
    }
}
