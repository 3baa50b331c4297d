// Stand-in for Xamarin.Essentials' FileSystem: the app's folders on this machine.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// APP_DATA_DIR when set, read on each call so that a test can switch folders; else
        /// ~/.local/share/member-app. Created if missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("APP_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "member-app");
                }

                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    }
}
