using System.IO;
using System.Threading.Tasks;
using App.Platform.Media.Audio;

namespace App.Platform.Droid.Media.Audio
{
    /// <summary>
    /// Plays one sound at a time: a new sound takes the place of the one before.
    /// </summary>
    public class SoundPlayer : ISoundPlayer
    {
        /// <summary>
        /// The file or resource name of the sound playing or paused; null when none.
        /// </summary>
        public string Current { get; private set; }

        public bool IsPaused { get; private set; }

        /// <summary>
        /// Whether other audio, such as the workout's music, is lowered while the sound plays.
        /// </summary>
        public bool Ducks { get; private set; }

        /// <summary>
        /// False, and nothing plays, when there is no such file.
        /// </summary>
        public Task<bool> PlayFileAsync(string filename, bool duck = false)
        {
            if (!File.Exists(filename))
            {
                return Task.FromResult(false);
            }

            Play(filename, duck);
            return Task.FromResult(true);
        }

        /// <summary>
        /// resourceName is the path of a sound among the app's assets, e.g. "Sounds/Beep.mp3".
        /// </summary>
        public Task<bool> PlayResourceAsync(string resourceName)
        {
            Play(resourceName, false);
            return Task.FromResult(true);
        }

        public bool SoundIsDisabled() => false;

        public void StopAllSounds()
        {
            Current = null;
            IsPaused = false;
            Ducks = false;
        }

        public void PauseAllSounds()
        {
            IsPaused = Current != null;
        }

        public void ResumeAllSounds()
        {
            IsPaused = false;
        }

        private void Play(string sound, bool duck)
        {
            Current = sound;
            IsPaused = false;
            Ducks = duck;
        }
    }
}
