/*
 * Persists one auto-login record as an SQLite row. Each complex object is kept in a JSON string
 * column, and a matching typed property marked Ignore converts through Set and Get. Every read of
 * a typed property such as User deserializes a fresh object, so changes to it persist only if it
 * is assigned back. Instance, DeleteAll and Store resolve the repository through Resolver to read
 * the first row, clear the table or save a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api.Models.MobileApplications;
using Newtonsoft.Json;
using App.Platform.Ioc;
using System.Linq.Expressions;
using IRepository = App.Platform.Services.DatabaseService.IRepository;

namespace Member.Base.Models.Settings
{
    [Obsolete("Don't use. Legacy db model which uses only for migration.")]
    public sealed class AutoLoginSettings
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public long? IdPrimaryKey { get; set; }

        [SQLite.Ignore]
        public Member.Base.Api.Models.Serialize.User.Auth User
        {
            get => Get<Api.Models.Serialize.User.Auth>(UserJson);
            set => UserJson = Set(value);
        }

        public string UserJson { get; set; }

        [SQLite.Ignore]
        public Member.Base.Api.Models.Serialize.Club.Auth Club
        {
            get => Get<Api.Models.Serialize.Club.Auth>(ClubJson);
            set => ClubJson = Set(value);
        }

        public string ClubJson { get; set; }

        [SQLite.Ignore]
        public Member.Base.Api.Models.Serialize.Club.Settings ClubSettings
        {
            get => Get<Api.Models.Serialize.Club.Settings>(ClubSettingsJson);
            set => ClubSettingsJson = Set(value);
        }

        public string ClubSettingsJson { get; set; }

        [SQLite.Ignore]
        public List<Api.Models.ContentProviderCategories.Index.Request.UnifiedFiltersHash.TypeEnum> ProductTypes
        {
            get => Get<List<Api.Models.ContentProviderCategories.Index.Request.UnifiedFiltersHash.TypeEnum>>(ProductTypesJson);
            set => ProductTypesJson = Set(value);
        }

        public string ProductTypesJson { get; set; }

        [SQLite.Ignore]
        public Api.Models.MobileApplications.Settings.Response AppSettings
        {
            get => Get<Api.Models.MobileApplications.Settings.Response>(AppSettingsJson);
            set => AppSettingsJson = Set(value);
        }

        public string AppSettingsJson { get; set; }

        [SQLite.Ignore]
        public Member.Base.Api.LinkedClients LinkedClients
        {
            get => Get<Api.LinkedClients>(LinkedClientsJson);
            set => LinkedClientsJson = Set(value);
        }
        public string LinkedClientsJson { get; set; }

        [SQLite.Ignore]
        public Member.Base.Api.Locations Locations
        {
            get => Get<Api.Locations>(LocationsJson);
            set => LocationsJson = Set(value);
        }
        public string LocationsJson { get; set; }

        [SQLite.Ignore]
        public Member.Base.Api.ContentProviders ContentProviders
        {
            get => Get<Api.ContentProviders>(ContentProvidersJson);
            set => ContentProvidersJson = Set(value);
        }

        public string ContentProvidersJson { get; set; }

        public string UserLocale { get; set; }
        public bool CommitmentsAndTutorialsShown { get; set; }

        public static AutoLoginSettings Instance()
        {
            // FirstOrDefault returns null when the table is empty; if several rows exist, only the
            // first one returned is used.
            return Resolver.Resolve<IRepository>().GetAll<AutoLoginSettings>().FirstOrDefault();
        }

        public static async Task DeleteAll()
        {
            await Resolver.Resolve<IRepository>().DeleteAllAsync<AutoLoginSettings>();
        }

        /// <summary>
        /// Async void returns to the caller at the first await, so the row may not be written yet
        /// when the caller continues, and the caller cannot await completion.
        /// </summary>
        public static async void Store(AutoLoginSettings instance)
        {

            await Resolver.Resolve<IRepository>().SaveAsync(instance);

        }

        /// <summary>
        /// Null is stored as a null column rather than the JSON text "null", so Get later yields
        /// default(T).
        /// </summary>
        private string Set(object value)
        {
            return value == null ? null : JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// A null, empty or whitespace column gives default(T), which is null for these reference
        /// types; for example, ProductTypes comes back as null, not as an empty list.
        /// </summary>
        private T Get<T>(string json)
        {
            return string.IsNullOrWhiteSpace(json)
                ? default(T)
                : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
