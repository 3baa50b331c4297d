// Stand-in for Xamarin.Essentials' SecureStorage: values kept in securestorage.json in the app data folder.
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private const string FileName = "securestorage.json";

        public static Task<string> GetAsync(string key)
        {
            lock (SettingsFile.Lock)
            {
                return Task.FromResult((string)SettingsFile.Load(FileName)[key]);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (SettingsFile.Lock)
            {
                var values = SettingsFile.Load(FileName);
                values[key] = value;
                // Values are saved as plain JSON text, unlike Xamarin.Essentials, which encrypts
                // them with the platform key store.
                SettingsFile.Save(FileName, values);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// True when the key was there.
        /// </summary>
        public static bool Remove(string key)
        {
            lock (SettingsFile.Lock)
            {
                var values = SettingsFile.Load(FileName);
                var removed = values.Remove(key);
                SettingsFile.Save(FileName, values);
                return removed;
            }
        }
    }
}
