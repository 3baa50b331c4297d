// Stand-in for the platform key-value stores behind Xamarin.Essentials' Preferences and
// SecureStorage: a JSON file in the app data folder, read and written on each call.
using System.IO;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    internal static class SettingsFile
    {
        internal static readonly object Lock = new object();

        internal static JObject Load(string fileName)
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, fileName);
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        internal static void Save(string fileName, JObject values)
        {
            File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, fileName), values.ToString());
        }
    }
}
