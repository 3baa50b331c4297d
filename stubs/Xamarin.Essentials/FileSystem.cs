// Stand-in for Xamarin.Essentials' FileSystem: the app's folders on this machine.
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// The app's files folder, as on Android.
        /// </summary>
        public static string AppDataDirectory => Android.App.Application.Context.FilesDir.AbsolutePath;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    }
}
