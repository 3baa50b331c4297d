/*
 * Provides extension helpers over sqlite-net connections for reading, inserting and deleting rows
 * and for checking whether a table exists. Most synchronous helpers run inside one static lock, so
 * only one of them runs at a time, even on different connections. The existence checks ask SQLite
 * for the table's column info and treat an empty result or any exception as "no table".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using SQLite;

namespace App.Platform.Services.DatabaseService
{
    public static class SqliteExtension
    {
        #region syncs

            /// <summary>
            /// This lock is shared by every locking helper here across all connections; TryGet and
            /// the async TableIsExist do not take it.
            /// </summary>
            private static readonly object Locker = new object ();

            /// <summary>
            /// Find one by predicate
            /// </summary>
            public static T TryGet<T>(this SQLiteConnection db, Expression<Func<T,bool>> predicate) where T : new()
            {
                // This runs without the shared lock and returns default when no row matches.
                return db.Find(predicate);
            }

            /// <summary>
            /// List items by predicate
            /// </summary>
            public static List<T> TryTable<T>(this SQLiteConnection db, Expression<Func<T, bool>> predicate = null) where T : new()
            {
                lock (Locker)
                {
                    // The predicate is compiled and applied in memory after the whole table has
                    // been read, not turned into SQL.
                    return predicate == null
                        ? db.Table<T>().ToList()
                        : db.Table<T>().Where(predicate.Compile()).ToList();
                }
            }

            /// <summary>
            /// Delete all rows by type parameter.
            /// </summary>
            public static int TryDeleteAll<T>(this SQLiteConnection db)
            {
                lock (Locker)
                {
                    // Returns the number of rows deleted from T's table.
                    return db.DeleteAll<T>();
                }
            }

            /// <summary>
            /// Delete row by entity.
            /// </summary>
            public static int TryDelete(this SQLiteConnection db, object entity)
            {
                lock (Locker)
                {
                    return db.Delete(entity);
                }
            }

            /// <summary>
            /// Delete row by entity id.
            /// </summary>
            public static int TryDelete<T>(this SQLiteConnection db, int id)
            {
                lock (Locker)
                {
                    // Deletes by primary key, which must be an int for this overload.
                    return db.Delete<T>(id);
                }
            }

            /// <summary>
            /// Insert all items.
            /// </summary>
            public static int TryInsertAll<T>(this SQLiteConnection db,IEnumerable<T> entities, string extra)
            {
                lock (Locker)
                {
                    // The extra text is inserted after INSERT; for example, "OR REPLACE" makes it
                    // an upsert. The return value is the inserted row count.
                    return db.InsertAll(entities, extra);
                }
            }

            /// <summary>
            /// Save or replace an exist item.
            /// </summary>
            public static int TryInsertOrReplace<T>(this SQLiteConnection db, T entity)
            {
                lock (Locker)
                {
                    // A row with the same primary key is replaced instead of causing a constraint
                    // error.
                    return db.InsertOrReplace(entity);
                }
            }

        #endregion

        #region Async

        /// <summary>
        /// Check table is exist async.
        /// </summary>
        public static async Task<bool> TableIsExist(this SQLiteAsyncConnection connection, string tableName)
        {
            try
            {
                // A table that does not exist gives an empty column list, so Count > 0 means it
                // exists.
                var result = await connection.GetTableInfoAsync(tableName);
                return result.Count > 0;
            }
            catch
            {
                // Any error is reported as false, the same as a missing table.
                return false;
            }
        }

        /// <summary>
        /// Check table is exist. (<see cref="SQLiteConnectionWithLock"/>)
        /// </summary>
        public static bool TableIsExist(this SQLiteConnectionWithLock connection, Type tableType)
        {
            lock (Locker)
            {
                try
                {
                    // Uses the [Table] attribute's name if there is one, otherwise the type name,
                    // the same rule Repository uses.
                    var mapInfo = tableType.GetTypeInfo().GetCustomAttribute<TableAttribute>();
                    if (mapInfo != null)
                        return connection.GetTableInfo(mapInfo.Name).Count > 0;
                    return connection.GetTableInfo(tableType.Name).Count > 0;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion
    }
}
