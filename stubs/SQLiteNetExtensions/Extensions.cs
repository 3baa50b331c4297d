// Stand-in for the SQLiteNetExtensions package (not served here): the connection extensions that
// App.Platform's Repository calls, storing for real through sqlite-net. Text blobs are JSON;
// many-to-many links live in their intermediate tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        public static void InsertOrReplaceWithChildren(this SQLiteConnection connection, object element, bool recursive = false)
        {
            connection.RunInTransaction(() => Insert(connection, element, recursive, new HashSet<object>()));
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection connection, IEnumerable elements, bool recursive = false)
        {
            connection.RunInTransaction(() =>
            {
                var done = new HashSet<object>();
                foreach (var element in elements)
                    Insert(connection, element, recursive, done);
            });
        }

        public static void DeleteAll(this SQLiteConnection connection, IEnumerable objects, bool recursive = false)
        {
            connection.RunInTransaction(() =>
            {
                var done = new HashSet<object>();
                foreach (var element in objects)
                    Delete(connection, element, recursive, done);
            });
        }

        /// <summary>
        /// Only text blobs and many-to-many links are written here. The library also writes
        /// one-to-one, one-to-many and many-to-one relations.
        /// </summary>
        private static void Insert(SQLiteConnection connection, object element, bool recursive, HashSet<object> done)
        {
            if (element == null || !done.Add(element))
                return;

            var type = element.GetType();
            // The table is created on demand, which the library does not do. There, inserting a
            // row of a type that has no table fails.
            connection.CreateTable(type);

            foreach (var (property, blob) in Relations.Of<TextBlobAttribute>(type))
            {
                var value = property.GetValue(element);
                type.GetProperty(blob.TextProperty).SetValue(element, value == null ? null : JsonConvert.SerializeObject(value));
            }

            connection.InsertOrReplace(element, type);

            foreach (var (property, manyToMany) in Relations.Of<ManyToManyAttribute>(type))
            {
                var children = ((IEnumerable)property.GetValue(element))?.Cast<object>().ToList();
                if (children == null)
                    continue;

                if (recursive && manyToMany.CascadeOperations.HasFlag(CascadeOperation.CascadeInsert))
                    foreach (var child in children)
                        Insert(connection, child, true, done);

                var join = new Relations.Join(connection, type, property, manyToMany);
                join.Replace(Relations.PrimaryKey(connection, element), children.Select(c => Relations.PrimaryKey(connection, c)));
            }
        }

        private static void Delete(SQLiteConnection connection, object element, bool recursive, HashSet<object> done)
        {
            if (element == null || !done.Add(element))
                return;

            var type = element.GetType();

            if (recursive)
                foreach (var (property, manyToMany) in Relations.Of<ManyToManyAttribute>(type))
                    if (manyToMany.CascadeOperations.HasFlag(CascadeOperation.CascadeDelete)
                        && property.GetValue(element) is IEnumerable children)
                        foreach (var child in children.Cast<object>().ToList())
                            Delete(connection, child, true, done);

            connection.Delete(element);
        }
    }

    public static class ReadOperations
    {
        public static T GetWithChildren<T>(this SQLiteConnection connection, object pk, bool recursive = false) where T : new()
        {
            var element = connection.Get<T>(pk);
            Load(connection, element, recursive, new Dictionary<(Type, object), object>());
            return element;
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection connection, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            var query = connection.Table<T>();
            var elements = (filter == null ? query : query.Where(filter)).ToList();
            var loaded = new Dictionary<(Type, object), object>();
            foreach (var element in elements)
                Load(connection, element, recursive, loaded);
            return elements;
        }

        private static void Load(SQLiteConnection connection, object element, bool recursive, Dictionary<(Type, object), object> loaded)
        {
            var type = element.GetType();
            loaded[(type, Relations.PrimaryKey(connection, element))] = element;

            foreach (var (property, blob) in Relations.Of<TextBlobAttribute>(type))
            {
                var text = (string)type.GetProperty(blob.TextProperty).GetValue(element);
                property.SetValue(element, text == null ? null : JsonConvert.DeserializeObject(text, property.PropertyType));
            }

            foreach (var (property, manyToMany) in Relations.Of<ManyToManyAttribute>(type))
            {
                var childType = property.PropertyType.IsArray
                    ? property.PropertyType.GetElementType()
                    : property.PropertyType.GetGenericArguments()[0];
                var join = new Relations.Join(connection, type, property, manyToMany);
                var mapping = connection.GetMapping(childType);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(childType));

                foreach (var key in join.Keys(Relations.PrimaryKey(connection, element)))
                {
                    if (!loaded.TryGetValue((childType, key), out var child))
                    {
                        // Child and intermediate tables (see the Join constructor) are created on
                        // read as well. So a missing table yields no children here instead of the
                        // error that the library's query would raise.
                        connection.CreateTable(childType);
                        child = connection.Find(key, mapping);
                        if (child == null)
                            continue;
                        if (recursive && manyToMany.CascadeOperations.HasFlag(CascadeOperation.CascadeRead))
                            Load(connection, child, true, loaded);
                    }
                    list.Add(child);
                }

                if (property.PropertyType.IsArray)
                {
                    var array = Array.CreateInstance(childType, list.Count);
                    list.CopyTo(array, 0);
                    property.SetValue(element, array);
                }
                else
                {
                    property.SetValue(element, list);
                }
            }
        }
    }

    internal static class Relations
    {
        public static IEnumerable<(PropertyInfo, T)> Of<T>(Type type) where T : Attribute
        {
            return type.GetProperties()
                .Select(p => (p, p.GetCustomAttribute<T>(true)))
                .Where(x => x.Item2 != null);
        }

        public static object PrimaryKey(SQLiteConnection connection, object element)
        {
            return connection.GetMapping(element.GetType()).PK.GetValue(element);
        }

        /// <summary>
        /// The intermediate table of a many-to-many property: one foreign key points at the owner,
        /// the other at the child.
        /// </summary>
        public class Join
        {
            private readonly SQLiteConnection _connection;
            private readonly TableMapping _mapping;
            private readonly TableMapping.Column _owner;
            private readonly TableMapping.Column _child;

            public Join(SQLiteConnection connection, Type ownerType, PropertyInfo property, ManyToManyAttribute attribute)
            {
                _connection = connection;
                connection.CreateTable(attribute.IntermediateType);
                _mapping = connection.GetMapping(attribute.IntermediateType);

                var keys = Of<ForeignKeyAttribute>(attribute.IntermediateType).ToList();
                var owner = keys.First(k => k.Item2.ForeignType == ownerType).Item1;
                var child = keys.First(k => k.Item1 != owner).Item1;
                _owner = _mapping.FindColumnWithPropertyName(owner.Name);
                _child = _mapping.FindColumnWithPropertyName(child.Name);
            }

            public IEnumerable<object> Keys(object ownerKey)
            {
                return _connection.Query(_mapping, $"select * from \"{_mapping.TableName}\" where \"{_owner.Name}\" = ?", ownerKey)
                    .Select(row => _child.GetValue(row))
                    .ToList();
            }

            public void Replace(object ownerKey, IEnumerable<object> childKeys)
            {
                _connection.Execute($"delete from \"{_mapping.TableName}\" where \"{_owner.Name}\" = ?", ownerKey);
                foreach (var childKey in childKeys)
                {
                    var row = Activator.CreateInstance(_mapping.MappedType);
                    _owner.SetValue(row, ownerKey);
                    _child.SetValue(row, childKey);
                    _connection.Insert(row, _mapping.MappedType);
                }
            }
        }
    }
}
