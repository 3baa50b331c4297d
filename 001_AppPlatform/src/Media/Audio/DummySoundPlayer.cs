using System.Threading.Tasks;

namespace App.Platform.Media.Audio
{
    /// <summary>
    /// Sound player that stays silent; registered when sound is disabled.
    /// </summary>
    public class DummySoundPlayer : ISoundPlayer
    {
        public Task<bool> PlayFileAsync(string filename, bool duck = false) => Task.FromResult(false);

        public Task<bool> PlayResourceAsync(string resourceName) => Task.FromResult(false);

        public bool SoundIsDisabled() => true;

        public void StopAllSounds()
        {
        }

        public void PauseAllSounds()
        {
        }

        public void ResumeAllSounds()
        {
        }
    }
}
