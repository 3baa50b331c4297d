/*
 * Music player whose queues accept every call and do nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace App.Platform.Media.Audio
{
    /// <summary>
    /// Music player whose queues play nothing; registered when sound is disabled.
    /// </summary>
    public class DummyMusicPlayer : IMusicPlayer
    {
        /// <summary>
        /// The ids are never enumerated; each call returns a new queue.
        /// </summary>
        public IMusicQueue CreateQueueFromLibraryItems(IEnumerable<string> ids) => new SilentQueue();

        private class SilentQueue : IMusicQueue
        {
            /// <summary>
            /// The value is stored but changes nothing.
            /// </summary>
            public bool Loop { get; set; }

            /// <summary>
            /// Completes at once, so awaiting callers continue immediately.
            /// </summary>
            public Task PlayAsync() => Task.CompletedTask;

            public void Resume()
            {
            }

            public void Pause()
            {
            }

            public void Stop()
            {
            }
        }
    }
}
