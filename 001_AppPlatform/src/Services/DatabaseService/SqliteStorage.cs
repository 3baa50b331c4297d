using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Utils;
using Polly;
using SQLite;
using Xamarin.Essentials;
using AppDomain = App.Platform.Forms.AppDomain;

namespace App.Platform.Services.DatabaseService
{
    [Provides(typeof(ISqliteStorage), Singleton = true)]
    public class SqliteStorage : ISqliteStorage
    {
        private readonly AppDomain _appDomain;
        private static readonly string SQL_FILENAME = "storage.db3";
        private static readonly string DatabasePath
            = Path.Combine(FileSystem.AppDataDirectory, SQL_FILENAME);
        
        protected virtual int DatabaseVersion => 0;

        public SqliteStorage(AppDomain appDomain)
        {
            _appDomain = appDomain;
        }

        private readonly Lazy<SQLiteAsyncConnection> _databaseAsyncConnectionHolder =
            new Lazy<SQLiteAsyncConnection>(() => new SQLiteAsyncConnection(DatabasePath,
                SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache, true));

        public SQLiteAsyncConnection AsyncConnection => _databaseAsyncConnectionHolder.Value;

        private readonly Lazy<SQLiteConnectionWithLock> _databaseConnectionHolder =
            new Lazy<SQLiteConnectionWithLock>(() => new SQLiteConnectionWithLock(new SQLiteConnectionString(DatabasePath, 
                SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache, true, null,
                null, null, null, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff",true)));

        public SQLiteConnectionWithLock SynchronousConnection => _databaseConnectionHolder.Value;

        public Type[] TypeMappings { get; private set; }

        public async ValueTask<SQLiteAsyncConnection> GetSafeConnectionAsync<T>()
        {
            if (AsyncConnection.TableMappings.All(x => x.MappedType != typeof(T)))
            {
                await AsyncConnection.EnableWriteAheadLoggingAsync().ConfigureAwait(false);

                // Create table if is not exist.
                await AsyncConnection.CreateTablesAsync(CreateFlags.None, typeof(T)).ConfigureAwait(false);
            }

            return AsyncConnection;
        }

        public SQLiteConnectionWithLock GetSafeConnection<T>()
        {
            if (SynchronousConnection.TableMappings.All(x => x.MappedType != typeof(T)))
            {
                SynchronousConnection.EnableWriteAheadLogging();
                SynchronousConnection.CreateTables(CreateFlags.None, typeof(T));
            }
            return SynchronousConnection;
        }

        public void Initialize()
        {
            ConfigureDatabase();

            Task.Run(() => InitializeMigration()).GetAwaiter().GetResult();
        }

        private void ConfigureDatabase()
        {
            var path = Resolver.Resolve<IFileUtils>().PersonalFolderPath;


            if (path != DatabasePath && File.Exists(path)) File.Move(path, DatabasePath);
        }

        /// <summary>
        /// Polly policy for retrial in action
        /// return Task of T
        /// </summary>
        public Task<T> AttemptAndRetry<T>(Func<Task<T>> action, int numRetries = 10)
            => Policy.Handle<SQLiteException>()
                .WaitAndRetryAsync(numRetries, PollyRetryAttempt)
                .ExecuteAsync(action);

        /// <summary>
        /// Polly policy for retrial in sync task
        /// that will have return value
        /// </summary>
        public T AttemptAndRetry<T>(Func<T> action, int numRetries = 10)
            => Policy.Handle<SQLiteException>()
                .WaitAndRetry(numRetries, PollyRetryAttempt)
                .Execute(action);

        /// <summary>
        /// Polly policy for retrial in void sync task
        /// </summary>
        public void AttemptAndRetry(Action action, int numRetries = 10)
            => Policy.Handle<SQLiteException>()
                .WaitAndRetry(numRetries, PollyRetryAttempt)
                .Execute(action);

        private TimeSpan PollyRetryAttempt(int attemptNumber)
        {
            return TimeSpan.FromMilliseconds(Math.Pow(2, attemptNumber));
        }

        protected virtual Task MigrateDataFromLegacyDb()
        {
            return Task.FromResult(false);
        }

        protected virtual Task PreMigration()
        {
            return Task.FromResult(false);
        }

        protected virtual Task PostMigration()
        {
            return Task.FromResult(false);
        }

        private async Task InitializeMigration()
        {
            var version = SynchronousConnection.ExecuteScalar<int>("PRAGMA user_version");

            var numTables = SynchronousConnection.ExecuteScalar<int>(
                @"SELECT COUNT(*) 
                FROM sqlite_master 
                WHERE type = 'table' 
                AND name != 'android_metadata' 
                AND name != 'sqlite_sequence';");


            // Database exists but is not under management
            if (version == 0 && numTables > 0)
                await MigrateDataFromLegacyDb();
            

            if (version < DatabaseVersion && numTables > 0)
            {
                await PreMigration();

                foreach (var item in GetMigrationFiles(_appDomain.BaseAssembly)
                    .Select(f =>
                    {
                        int.TryParse(Regex.Match(f, @"\d+").Value, out var num);
                        return new { SqlVersion = num, Path = f};
                    }).OrderBy(x => x.SqlVersion))
                    if (item.SqlVersion > version)
                        foreach (var sql in GetSqlQueries(ReadFileFromAssets(_appDomain.BaseAssembly, item.Path)))
                            try
                            {
                                SynchronousConnection.Execute(sql);
                            }
                            catch (SQLiteException)
                            {
                                #if DEBUG
                                System.Diagnostics.Debug.WriteLine("SQLite Exception");
                                #endif
                            }

                await PostMigration();
            }

            TypeMappings = _appDomain.AppAssemblies.SelectMany(assembly => assembly.ExportedTypes)
                                     .Where(t => t.GetTypeInfo().CustomAttributes.Any(cad => cad.AttributeType ==typeof(TableAttribute)))
                                     .ToArray();
                
            SynchronousConnection.CreateTables(CreateFlags.None, TypeMappings);
        }

        private static string[] GetMigrationFiles(Assembly baseAssembly)
        {
            var projectNamespace = baseAssembly.FullName.Split(',').FirstOrDefault();
            return baseAssembly.GetManifestResourceNames()
                .Where(x => x.Contains($"{projectNamespace}.Resources.Migrations.")).ToArray();
        }

        private static string[] GetSqlQueries(string text)
        {
            var queries = Regex.Split(text, @"\n?\-\-.*\n+");
            return queries.Where(x => !string.IsNullOrEmpty(x)).ToArray();
        }

        private static string ReadFileFromAssets(Assembly baseAssembly, string file)
        {
            var stream = baseAssembly.GetManifestResourceStream(file);

            var content = string.Empty;
            if (stream != null)
                using (var r = new StreamReader(stream))
                {
                    content = r.ReadToEnd();
                }

            return content;
        }


    }
}
