using System.IO;
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Utils;
using Xamarin.Essentials;
using AppDomain = App.Platform.Forms.AppDomain;

namespace App.Platform.Droid.Utils
{
    public class FileUtils : IFileUtils
    {
        public string CachePath { get; set; } = FileSystem.CacheDirectory;

        /// <summary>
        /// The app's files folder, where Environment's Personal folder points on Android.
        /// </summary>
        public string PersonalFolderPath => FileSystem.AppDataDirectory;

        public Stream ReadFileAsStream(string path) => File.OpenRead(path);

        public StreamWriter GetStreamWriter(string path) => new StreamWriter(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public bool FileExists(string path) => File.Exists(path);

        public string[] FindFiles(string path, string searchPattern) => Directory.GetFiles(path, searchPattern);

        public string[] FindFilesRecursive(string path, string searchPattern) => Directory.GetFiles(path, searchPattern, SearchOption.AllDirectories);

        public void FileDelete(string path) => File.Delete(path);

        /// <summary>
        /// The bytes of the resource of that name ("Images/logo.png" or its full manifest name)
        /// embedded in the app's assemblies, or null when none has it.
        /// </summary>
        public byte[] GetResource(string name)
        {
            var suffix = "." + name.Replace('/', '.');
            foreach (var assembly in Resolver.Resolve<AppDomain>().AppAssemblies)
            {
                var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith(suffix));
                if (resource != null)
                {
                    using (var stream = assembly.GetManifestResourceStream(resource))
                    using (var bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        return bytes.ToArray();
                    }
                }
            }

            return null;
        }
    }
}
