using SQLite;
using System;
using System.Threading.Tasks;

namespace App.Platform.Services.DatabaseService {
    /// <summary>
    /// The Sqlite storage interface.
    /// </summary>
    public interface ISqliteStorage {
        SQLiteAsyncConnection AsyncConnection {
            get;
        }

        /// <summary>
        /// SQLiteConnectionWithLock exposes Lock(), which serializes synchronous use of one
        /// connection across threads.
        /// </summary>
        SQLiteConnectionWithLock SynchronousConnection {
            get;
        }

        /// <summary>
        /// Initialize connection to DB.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Generic over the model type. The ValueTask lets an already available connection return
        /// without allocating a Task.
        /// </summary>
        ValueTask<SQLiteAsyncConnection> GetSafeConnectionAsync<T>();

        /// <summary>
        /// Synchronous counterpart of GetSafeConnectionAsync, also keyed by the model type.
        /// </summary>
        SQLiteConnectionWithLock GetSafeConnection<T>();

        /// <summary>
        /// Attempt the and retry action.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="numRetries">Num retries.</param>
        /// <typeparam name="T">The model type.</typeparam>
        Task<T> AttemptAndRetry<T>(Func<Task<T>> action, int numRetries = 10);

        /// <summary>
        /// Attempt the and retry action.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="numRetries">Num retries.</param>
        /// <typeparam name="T">The model type.</typeparam>
        T AttemptAndRetry<T>(Func<T> action, int numRetries = 10);

        /// <summary>
        /// Attempt the and retry action.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="numRetries">Num retries.</param>
        void AttemptAndRetry(Action action, int numRetries = 10);

        /// <summary>
        /// Custom mapping the JSON annotation to DBase primary key and ignored types.
        /// </summary>
        Type[] TypeMappings { get; }
    }
}
