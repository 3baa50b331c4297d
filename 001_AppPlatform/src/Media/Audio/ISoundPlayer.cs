/*
 * Plays sounds from files or resources and reports success as a bool, and pauses, resumes or stops
 * all sounds together.
 */
using System.Threading.Tasks;

namespace App.Platform.Media.Audio {
    public interface ISoundPlayer {
        Task<bool> PlayFileAsync(string filename, bool duck = false);

        Task<bool> PlayResourceAsync(string resourceName);

        bool SoundIsDisabled();

        void StopAllSounds();

        void PauseAllSounds();

        void ResumeAllSounds();
    }
}
