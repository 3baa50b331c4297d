/*
 * Generic data access for any SQLite-mapped type T, built on the shared storage object. Each
 * method first asks the storage for a connection for T, which creates T's table on first use and
 * enables write-ahead logging. The operation then runs through AttemptAndRetry, which retries on
 * SQLiteException with growing delays. Synchronous methods use the locked synchronous connection
 * and asynchronous methods use the async connection. Some methods swallow errors and return
 * default, an empty list or zero, while others let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Polly;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace App.Platform.Services.DatabaseService
{
    [Provides(typeof(IRepository))]
    public class Repository : IRepository
    {
        /// <summary>
        /// The single storage object used by every method; it owns both connections, the retry
        /// policies and the list of mapped table types.
        /// </summary>
        private readonly ISqliteStorage _sqlite;

        public Repository()
        {
            // The storage comes from the service locator, so it must be registered before the
            // first Repository is built.
            _sqlite = Resolver.Resolve<ISqliteStorage>();
        }

        public void Save<T>(T entity, bool recurcive = false) where T : new()
        {
            try
            {
                var connection = _sqlite.GetSafeConnection<T>();

                // Each retry calls the same lambda again. Any exception, including a
                // SQLiteException left after the last retry, is swallowed, so the caller gets no
                // sign that the save failed.
                _sqlite.AttemptAndRetry(() => connection.InsertOrReplaceWithChildren(entity, recurcive));
            }
            catch (Exception e)
            {
            }
        }
        
        public void SaveAll<T>(IList<T> models, bool recurcive = false) where T : new()
        {
            try
            {
                var connection = _sqlite.GetSafeConnection<T>();

                // Unlike Save, only SQLiteException is swallowed here, so exceptions of other
                // types reach the caller.
                _sqlite.AttemptAndRetry(() => connection.InsertOrReplaceAllWithChildren(models, recurcive));
            }
            catch (SQLiteException e)
            {
            }
        }

        /// <summary>
        ///     Delete from database.
        /// </summary>
        public void DeleteAll<T>(bool recursive = false) where T : new()
        {
            var connection = _sqlite.GetSafeConnection<T>();

            // The recursive path first loads every row with its children and then deletes them
            // with cascading, so related rows go too. The plain path deletes all of T's rows in
            // one call.
            if (recursive)
                _sqlite.AttemptAndRetry(() =>
                    {
                        var result = connection.GetAllWithChildren<T>(null, true);
                        connection.DeleteAll(result, true);
                    }
                );
            else
                _sqlite.AttemptAndRetry(() => connection.DeleteAll<T>());
        }

        /// <summary>
        ///     Find Object in database.
        /// </summary>
        public T Find<T>(Expression<Func<T, bool>> filter) where T : new()
        {
            var connection = _sqlite.GetSafeConnection<T>();

            // There is no catch here, so any failure left after the retries reaches the caller;
            // Find gives default when no row matches.
            return _sqlite.AttemptAndRetry(() => connection.Find(filter));
        }
        
        /// <summary>
        ///     Get single item from the database.
        /// </summary>
        public T Get<T>(object pk, bool recurcive = false) where T : new()
        {
            try
            {
                var connection = _sqlite.GetSafeConnection<T>();

                // Any exception, including one for a key with no row, ends in the default(T)
                // return below.
                return _sqlite.AttemptAndRetry(() => connection.GetWithChildren<T>(pk, recurcive));
            }
            catch (Exception e)
            {
            }

            return default;
        }

        /// <summary>
        ///     Get list items from the database.
        /// </summary>
        public List<T> GetAll<T>(Expression<Func<T, bool>> filter = null, bool recurcive = false) where T : new()
        {
            try
            {
                var connection = _sqlite.GetSafeConnection<T>();

                // A null filter returns every row. On failure an empty list is returned rather
                // than null, so callers can enumerate the result without checking it.
                return _sqlite.AttemptAndRetry(() => connection.GetAllWithChildren(filter, recurcive));
            }
            catch (Exception e)
            {
            }

            return new List<T>();
        }

        /// <summary>
        ///     Save asynchronous
        /// </summary>
        public async Task<int> SaveAsync<T>(T entity) where T : new()
        {
            // The storage call is awaited once; it creates T's table the first time T is used.
            var connection = await _sqlite.GetSafeConnectionAsync<T>();

            // ConfigureAwait(false) lets the continuation run off the caller's context, and the
            // returned int is the affected row count.
            return await _sqlite.AttemptAndRetry(() => connection.InsertOrReplaceAsync(entity)).ConfigureAwait(false);
        }

        /// <summary>
        ///     Save all asynchronous
        /// </summary>
        public async Task<int> SaveAllAsync<T>(IList<T> models) where T : new()
        {
            var connection = await _sqlite.GetSafeConnectionAsync<T>();

            // "OR REPLACE" turns every insert into an upsert, and true runs all the inserts in one
            // transaction.
            return await _sqlite.AttemptAndRetry(() => connection.InsertAllAsync(models,"OR REPLACE",true)).ConfigureAwait(false);
        }

        /// <summary>
        ///     Delete asynchronous
        /// </summary>
        public async Task<int> DeleteAsync<T>(object primaryKey)
        {
            var connection = await _sqlite.GetSafeConnectionAsync<T>();

            return await _sqlite.AttemptAndRetry(() => connection.DeleteAsync<T>(primaryKey)).ConfigureAwait(false);
        }

        /// <summary>
        ///     Delete all asynchronous
        /// </summary>
        public async Task<int> DeleteAllAsync<T>() where T : new()
        {
            var connection = await _sqlite.GetSafeConnectionAsync<T>();

            return await _sqlite.AttemptAndRetry(() => connection.DeleteAllAsync<T>()).ConfigureAwait(false);
        }

        /// <summary>
        ///     Get asynchronous
        /// </summary>
        public async Task<T> GetAsync<T>(object pk) where T : new()
        {
            try
            {
                var connection = await _sqlite.GetSafeConnectionAsync<T>();

                // GetAsync throws when no row has the key, so a missing row and a failed query
                // both produce default.
                return await _sqlite.AttemptAndRetry(() => connection.GetAsync<T>(pk)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
            }

            return default;
        }

        /// <summary>
        ///     Get all asynchronous
        /// </summary>
        public async Task<List<T>> GetAllAsync<T>() where T : new()
        {
            var connection = await _sqlite.GetSafeConnectionAsync<T>();

            // Unlike GetAsync, this has no catch, so any error left after the retries propagates.
            return await _sqlite.AttemptAndRetry(() => connection.Table<T>().ToListAsync()).ConfigureAwait(false);
        }

        /// <summary>
        ///     Check the table exists.
        /// </summary>
        public bool IsExist<T>() where T : new()
        {
            // Unlike the other methods, this does not create the table; it only checks it, through
            // a helper that reports any error as false.
            return _sqlite.SynchronousConnection.TableIsExist(typeof(T));
        }

        public T GetSpecificProperties<T>(string where, params string[] columnNames) where T : new()
        {
            try
            {
                var connection = _sqlite.SynchronousConnection;
                // This path bypasses GetSafeConnection and the retry policy, so it takes the
                // connection's lock itself for the whole query.
                using (connection.Lock())
                {
                    var mapInfo = typeof(T).GetCustomAttribute<TableAttribute>();
                    // The table name comes from the [Table] attribute if there is one, otherwise
                    // from the class name.
                    var tableName = mapInfo == null ? typeof(T).Name : mapInfo.Name;

                    string columns;
                    // An empty column list selects every column. Otherwise the names are joined,
                    // so {"Id", "Name"} gives "Id, Name".
                    if (columnNames != null && columnNames.Length == 0)
                        columns = "*";
                    else
                        columns = string.Join(", ", columnNames);
                    // The where text is inserted into the SQL unchanged. For example, columns Id
                    // and Name with where "Id = 5" give SELECT Id, Name From Item where Id = 5.
                    var sql = $"SELECT {columns} From {tableName} where {where}";
                    // Only the selected columns are filled on the returned T; its other properties
                    // keep their default values.
                    return connection.FindWithQuery<T>(sql);
                }
            }
            catch (SQLiteException e)
            {
            }

            return default;
        }
        

        public int ClearTables(params Type[] tables)
        {
            int affectedRows = 0;
            try
            {
                var connection = _sqlite.SynchronousConnection;

                // With no arguments, every [Table] type collected during storage initialization is
                // cleared.
                if (tables.Length == 0) tables = _sqlite.TypeMappings;

                for (var index = 0; index < tables.Length; index++)
                {
                    var table = tables[index];
                    var mapping = connection.GetMapping(table);
                    // Deleted row counts add up across tables, so 3 rows and 5 rows give 8. A
                    // SQLiteException stops the loop, and the count cleared so far is returned.
                    affectedRows += connection.DeleteAll(mapping);
                }
            }
            catch (SQLiteException e)
            {
               
            }

            return affectedRows;
        }
    }
}
