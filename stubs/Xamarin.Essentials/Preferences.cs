// Stand-in for Xamarin.Essentials' Preferences: values kept in preferences.json in the app data folder.
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Each call loads the whole preferences.json through SettingsFile under its shared lock and,
    /// for a change, saves it all back; Get takes only strings and bools, though Set also accepts
    /// numbers.
    /// </summary>
    public static class Preferences
    {
        private const string FileName = "preferences.json";

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value) => Write(key, value);

        public static void Set(string key, bool value) => Write(key, value);

        public static void Set(string key, int value) => Write(key, value);

        public static void Set(string key, float value) => Write(key, value);

        public static void Set(string key, double value) => Write(key, value);

        public static void Remove(string key)
        {
            lock (SettingsFile.Lock)
            {
                var values = SettingsFile.Load(FileName);
                values.Remove(key);
                SettingsFile.Save(FileName, values);
            }
        }

        public static void Clear()
        {
            lock (SettingsFile.Lock)
            {
                SettingsFile.Save(FileName, new JObject());
            }
        }

        private static T Read<T>(string key, T defaultValue)
        {
            lock (SettingsFile.Lock)
            {
                var value = SettingsFile.Load(FileName)[key];
                return value == null ? defaultValue : value.ToObject<T>();
            }
        }

        private static void Write<T>(string key, T value)
        {
            lock (SettingsFile.Lock)
            {
                var values = SettingsFile.Load(FileName);
                values[key] = new JValue(value);
                SettingsFile.Save(FileName, values);
            }
        }
    }
}
