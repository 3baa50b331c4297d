// Stand-in for the SQLiteNetExtensions package (not served here): the relationship and text-blob
// attributes that the project's models carry. Storage is done by sqlite-net; see Extensions.cs.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    /// <summary>
    /// Relationship properties are not columns, so sqlite-net ignores them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>
    /// Many-to-many relationship kept in the intermediate table of the given type.
    /// </summary>
    public class ManyToManyAttribute : RelationshipAttribute
    {
        public ManyToManyAttribute(Type intermediateType)
        {
            IntermediateType = intermediateType;
        }

        public Type IntermediateType { get; }
    }

    /// <summary>
    /// The property is stored as JSON text in the named string property.
    /// </summary>
    public class TextBlobAttribute : RelationshipAttribute
    {
        public TextBlobAttribute(string textProperty)
        {
            TextProperty = textProperty;
        }

        public string TextProperty { get; }
    }

    /// <summary>
    /// Column that holds the primary key of a row of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }
}
