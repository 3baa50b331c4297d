using App.Platform.Droid.Media;
using App.Platform.Droid.Media.Audio;
using App.Platform.Droid.Media.Music;
using App.Platform.Droid.Utils;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Media;
using App.Platform.Media.Audio;
using App.Platform.Media.Music;
using App.Platform.Services;
using App.Platform.Services.PushNotificationService;
using App.Platform.Utils;

namespace App.Platform.Droid.Services
{
    /// <summary>
    /// Registers the Android implementations of the platform's services. An app's Android project
    /// derives from it to add its own.
    /// </summary>
    public class DependencyRegistrator : IDependencyRegistrator
    {
        /// <summary>
        /// Runs before the shared registrations, which can replace these.
        /// </summary>
        public virtual void RegisterTypes(SimpleContainer builder)
        {
            builder.RegisterSingle<IDevice, AndroidDevice>();
            builder.RegisterSingle<IFileUtils, FileUtils>();
            builder.RegisterSingle<IExtendedAlert, ExtendedAlert>();
            builder.RegisterSingle<IBrowserService, BrowserService>();
            builder.RegisterSingle<IPushNotificationService, PushNotificationService>();
            builder.RegisterSingle<ISoundPlayer, SoundPlayer>();
            builder.RegisterSingle<IMusicPlayer, MusicPlayer>();
            builder.Register<ISongsPicker, SongsPicker>();
            builder.Register<INormalizeImageOrientation, NormalizeImageOrientation>();
        }

        /// <summary>
        /// Runs once the app's container is complete and the resolver set.
        /// </summary>
        public virtual void UpdateTypes(SimpleContainer builder)
        {
        }
    }
}
