// Stand-in for SQLiteNetExtensions.Attributes (2.x). Relationship properties are ignored by sqlite-net (no column);
// a foreign key is an indexed column naming the type it points at.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    public enum CascadeOperation
    {
        None,
        All
    }

    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    // The foreign key is on the child, pointing back at the owner.
    public class OneToOneAttribute : RelationshipAttribute
    {
    }

    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }
}
