using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace App.Platform.Services.DatabaseService
{
    /// <summary>
    /// The sync repository interface.
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// Save the model to the DB.
        /// </summary>
        /// <param name="entity">Entity.</param>
        /// <param name="recurcive">
        /// Save the children models also.
        /// You must mark the references in the model with the attribute.
        /// The safe way, but more slowly way.
        /// Usage: [SQLite.ManyToOne (CascadeOperations = CascadeOperation.All)]
        /// </param>
        /// <typeparam name="T">The model type.</typeparam>
        void Save<T>(T entity, bool recurcive = false) where T : new();

        /// <summary>
        /// Save the list of models to the DB.
        /// </summary>
        /// <param name="models">List of models.</param>
        /// <param name="recurcive">
        /// Save the children models also.
        /// You must mark the references in the model with the attribute.
        /// The safe way, but more slowly way.
        /// Usage: [SQLite.ManyToOne (CascadeOperations = CascadeOperation.All)].
        /// </param>
        /// <typeparam name="T">The model type.</typeparam>
        void SaveAll<T>(IList<T> models, bool recurcive = false) where T : new();

        /// <summary>
        /// Delete all in expected table. 
        /// </summary>
        /// <param name="recursive">
        /// Delete the children the model also..
        /// You must mark the references in the model with the attribute.
        /// The safe way, but more slowly way.
        /// Usage: [SQLite.ManyToOne (CascadeOperations = CascadeOperation.All)].
        /// </param>
        /// <typeparam name="T">The model type.</typeparam>
        void DeleteAll<T>(bool recursive = false) where T : new();

        /// <summary>
        /// Get the specified model by primary key value.
        /// </summary>
        /// <typeparam name="T">The model type.</typeparam>
        /// <param name="pk">Primary key value.</param>
        /// <param name="recurcive">
        /// Get the children the model also.
        /// You must mark the references in the model with the attribute.
        /// The safe way, but more slowly way.
        /// Usage: [SQLite.ManyToOne (CascadeOperations = CascadeOperation.All)]
        /// </param>
        T Get<T>(object pk, bool recurcive = false) where T : new();

        /// <summary>
        /// Get all entities from expected table.
        /// </summary>
        /// <param name="filter">Set filter.</param>
        /// <param name="recurcive">
        /// Get the children the model also.
        /// You must mark the references in the model with the attribute.
        /// The safe way, but more slowly way.
        /// Usage: [SQLite.ManyToOne (CascadeOperations = CascadeOperation.All)]
        /// </param>
        /// <typeparam name="T">The model type.</typeparam>
        List<T> GetAll<T>(Expression<Func<T, bool>> filter = null, bool recurcive = false) where T : new();

        /// <summary>
        /// Save the model to the DB.
        /// </summary>
        /// <param name="entity">Entity.</param>
        /// <typeparam name="T">The model type.</typeparam>
        Task<int> SaveAsync<T>(T entity) where T : new();

        /// <summary>
        /// Save the list of models to the DB.
        /// </summary>
        /// <param name="models">List of models.</param>
        /// <typeparam name="T">The model type.</typeparam>
        Task<int> SaveAllAsync<T>(IList<T> models) where T : new();

        /// <summary>
        /// Delete the specified model by primary key value.
        /// </summary>
        /// <typeparam name="T">The model type.</typeparam>
        /// <param name="primaryKey">Primary key value.</param>
        Task<int> DeleteAsync<T>(object primaryKey);

        /// <summary>
        /// Delete all in expected table. 
        /// </summary>
        /// <typeparam name="T">The model type.</typeparam>
        Task<int> DeleteAllAsync<T>() where T : new();

        /// <summary>
        /// Get the specified model by primary key value.
        /// </summary>
        /// <typeparam name="T">The model type.</typeparam>
        /// <param name="pk">Primary key value.</param>
        Task<T> GetAsync<T>(object pk) where T : new();

        /// <summary>
        /// Get all entities from expected table.
        /// </summary>
        /// <typeparam name="T">The model type.</typeparam>
        Task<List<T>> GetAllAsync<T>() where T : new();

        /// <summary>
        /// Find the specified model by filter.
        /// </summary>
        /// <param name="filter">Set filter.</param>
        /// <typeparam name="T">The model type.</typeparam>
        T Find<T>(Expression<Func<T, bool>> filter) where T : new();

        /// <summary>
        /// Check exist the specified model.
        /// </summary>
        /// <typeparam name="T">The model type.</typeparam>
        bool IsExist<T>() where T : new();

        /// <summary>
        /// Return specified entity fill by columns.
        /// </summary>
        /// <param name="where">Where filter.</param>
        /// <param name="columnNames">Columns name.</param>
        /// <typeparam name="T">The model type.</typeparam>
        T GetSpecificProperties<T> (string where, params string[] columnNames) where T : new ();

        /// <summary>
        /// Clear all model by tables.
        /// </summary>
        /// <param name="tables">Tables.</param>
        int ClearTables(params Type[] tables);
    }
}
