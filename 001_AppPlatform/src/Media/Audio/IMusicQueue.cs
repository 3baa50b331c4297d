/*
 * Controls playback of a queue: async start, resume, pause, stop and a looping flag.
 */
using System.Threading.Tasks;

namespace App.Platform.Media.Audio
{
    public interface IMusicQueue
    {
        bool Loop { get; set; }

        Task PlayAsync();

        void Resume();

        void Pause();

        void Stop();
    }
}
