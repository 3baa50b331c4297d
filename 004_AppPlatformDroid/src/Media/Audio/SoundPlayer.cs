using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Media;
using App.Platform.Media.Audio;

namespace App.Platform.Droid.Media.Audio
{
    /// <summary>
    /// Plays one sound at a time through the platform's media player: a new sound takes the place
    /// of the one before.
    /// </summary>
    public class SoundPlayer : ISoundPlayer
    {
        /// <summary>
        /// The sound playing or paused, or the last one, which has ended; null when none.
        /// </summary>
        private MediaPlayer player;

        private bool paused;

        /// <summary>
        /// False, and nothing plays, when there is no such file.
        /// </summary>
        public Task<bool> PlayFileAsync(string filename, bool duck = false)
        {
            if (!File.Exists(filename))
            {
                return Task.FromResult(false);
            }

            var sound = new MediaPlayer();
            sound.SetDataSource(filename);
            Play(sound);
            return Task.FromResult(true);
        }

        /// <summary>
        /// resourceName is the path of a sound among the app's assets, e.g. "Sounds/Beep.mp3";
        /// false, and nothing plays, when the app has no such asset.
        /// </summary>
        public Task<bool> PlayResourceAsync(string resourceName)
        {
            AssetFileDescriptor asset;
            try
            {
                asset = Android.App.Application.Context.Assets.OpenFd(resourceName);
            }
            catch (Java.IO.FileNotFoundException)
            {
                return Task.FromResult(false);
            }

            var sound = new MediaPlayer();
            sound.SetDataSource(asset);
            asset.Close();
            Play(sound);
            return Task.FromResult(true);
        }

        public bool SoundIsDisabled() => false;

        public void StopAllSounds()
        {
            player?.Stop();
            player?.Release();
            player = null;
            paused = false;
        }

        public void PauseAllSounds()
        {
            paused = player?.IsPlaying == true;
            player?.Pause();
        }

        /// <summary>
        /// Only a paused sound goes on; one that has ended stays ended.
        /// </summary>
        public void ResumeAllSounds()
        {
            if (paused)
            {
                player.Start();
            }

            paused = false;
        }

        private void Play(MediaPlayer sound)
        {
            StopAllSounds();
            sound.Prepare();
            sound.Start();
            player = sound;
        }
    }
}
