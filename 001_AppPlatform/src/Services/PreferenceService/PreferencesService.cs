/*
 * Stores settings in Xamarin.Essentials Preferences and SecureStorage. Bool, string, int, float
 * and double are saved as native preference values, and any other object as indented JSON, which
 * Get<T> deserializes back. Secure values go through SecureStorage as strings, with objects
 * JSON-serialized on save and deserialized on read. Clear empties only Preferences, not
 * SecureStorage.
 */
using App.Platform.Ioc;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace App.Platform.Services.PreferenceService
{
    [Provides(typeof(PreferencesService))]
    public class PreferencesService : IPreferencesService, ISecureStorageService
    {
        public void Clear()
        {
            Preferences.Clear();
        }

        public T Get<T>(string key, T defaultValue = default(T)) where T : new()
        {
            // A missing key and a stored empty string both fall back to defaultValue, so
            // Get<T>(key, fallback) returns fallback when nothing was saved under key.
            var jsonValue = Preferences.Get(key, string.Empty);

            if (!string.IsNullOrEmpty(jsonValue))
            {
                return JsonConvert.DeserializeObject<T>(jsonValue);
            }

            return defaultValue;
        }

        public string Get(string key, string defaultValue = null) => Preferences.Get(key, defaultValue);

        public bool Get(string key, bool defaultValue = false) => Preferences.Get(key, defaultValue);

        public void Save(string key, object value)
        {
            // The type tests run in order, and any value outside the five handled primitives,
            // including long or DateTime, falls through to JSON.
            if (value is bool typedbool)
            {
                Preferences.Set(key, typedbool);
            }
            else if (value is string typedstr)
            {
                Preferences.Set(key, typedstr);
            }
            else if (value is int typedInt)
            {
                Preferences.Set(key, typedInt);
            }
            else if (value is float typedfloat)
            {
                Preferences.Set(key, typedfloat);
            }
            else if (value is double typedDouble)
            {
                Preferences.Set(key, typedDouble);
            }
            else
            {
                Preferences.Set(key, JsonConvert.SerializeObject(value, Formatting.Indented));
            }
        }

        public void Remove(string key)
        {
            Preferences.Remove(key);
        }

        public async Task<T> GetSecure<T>(string key) where T:class
        {
            var value = await SecureStorage.GetAsync(key);
            // SecureStorage returns null for a missing key, and since T is a reference type the
            // result is then null.
            if (value != null)
            {
                return JsonConvert.DeserializeObject<T>(value);
            }

            return default(T);
        }

        public async Task SaveSecure(string key, string value) => await SecureStorage.SetAsync(key, value);

        public async Task SaveSecure(string key, object value)
        {
            var json = JsonConvert.SerializeObject(value, Formatting.Indented);
            await SecureStorage.SetAsync(key, json);
        }

        public bool RemoveSecure(string key) => SecureStorage.Remove(key);
    }
}
