// Stand-in for SQLiteNetExtensions.Extensions (2.x): writing and reading one-to-many and one-to-one children whose
// foreign key points back at the owner. Not recursive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            conn.Update(element);
            var parentKey = conn.GetMapping(element.GetType()).PK.GetValue(element);
            foreach (var relationship in Relationship.Of(element.GetType()))
            {
                var value = relationship.Property.GetValue(element);
                var children = value is IEnumerable list ? list.Cast<object>() : value == null ? new object[0] : new[] { value };
                var mapping = conn.GetMapping(relationship.ChildType);
                var column = mapping.FindColumnWithPropertyName(relationship.ForeignKey.Name).Name;
                foreach (var child in children)
                {
                    relationship.ForeignKey.SetValue(child, parentKey);
                    conn.Execute($"update \"{mapping.TableName}\" set \"{column}\" = ? where \"{mapping.PK.Name}\" = ?", parentKey, mapping.PK.GetValue(child));
                }
            }
        }
    }

    public static class ReadOperations
    {
        /// <summary>
        /// Unlike SQLiteNetExtensions, this takes no filter or recursive argument, and
        /// CascadeOperations is never read.
        /// </summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn) where T : new()
        {
            var elements = conn.Table<T>().ToList();
            foreach (var element in elements)
                GetChildren(conn, element);
            return elements;
        }

        static void GetChildren(SQLiteConnection conn, object element)
        {
            var parentKey = conn.GetMapping(element.GetType()).PK.GetValue(element);
            foreach (var relationship in Relationship.Of(element.GetType()))
            {
                var mapping = conn.GetMapping(relationship.ChildType);
                var column = mapping.FindColumnWithPropertyName(relationship.ForeignKey.Name).Name;
                var children = conn.Query(mapping, $"select * from \"{mapping.TableName}\" where \"{column}\" = ?", parentKey);
                if (relationship.Property.PropertyType.IsArray)
                {
                    var array = Array.CreateInstance(relationship.ChildType, children.Count);
                    ((IList)children).CopyTo(array, 0);
                    relationship.Property.SetValue(element, array);
                }
                else
                    relationship.Property.SetValue(element, children.FirstOrDefault());
            }
        }
    }

    // A OneToMany (array) or OneToOne property whose child type has a [ForeignKey] to the owner's type.
    class Relationship
    {
        public PropertyInfo Property;
        public Type ChildType;
        public PropertyInfo ForeignKey;

        /// <summary>
        /// Only properties whose child type has a [ForeignKey] back to this type are found, so a
        /// List&lt;T&gt; one-to-many or a key held on the owner's side is skipped, though
        /// SQLiteNetExtensions handles both.
        /// </summary>
        public static IEnumerable<Relationship> Of(Type type)
        {
            foreach (var property in type.GetProperties().Where(p => p.IsDefined(typeof(RelationshipAttribute), true)))
            {
                var childType = property.PropertyType.IsArray ? property.PropertyType.GetElementType() : property.PropertyType;
                var foreignKey = childType.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType.IsAssignableFrom(type) == true);
                if (foreignKey != null)
                    yield return new Relationship { Property = property, ChildType = childType, ForeignKey = foreignKey };
            }
        }
    }
}
