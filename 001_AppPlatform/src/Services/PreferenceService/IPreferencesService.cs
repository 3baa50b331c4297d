/*
 * Declares plain key-value preferences and a separate secure store with async reads and writes.
 */
using System.Threading.Tasks;

namespace App.Platform.Services.PreferenceService
{
    public interface IPreferencesService
    {
        void Remove(string key);

        void Clear();

        T Get<T>(string key, T defaultValue = default) where T : new();

        /// <summary>
        /// String has no parameterless constructor, so it cannot use the generic overload and has
        /// its own.
        /// </summary>
        string Get(string key, string defaultValue = null);

        bool Get(string key, bool defaultValue = false);

        void Save(string key, object value);
    }

    public interface ISecureStorageService
    {
        Task<T> GetSecure<T>(string key) where T : class;

        Task SaveSecure(string key, string value);

        Task SaveSecure(string key, object value);

        /// <summary>
        /// Unlike the secure reads and writes, removal is synchronous and returns a bool.
        /// </summary>
        bool RemoveSecure(string key);
    }
}
