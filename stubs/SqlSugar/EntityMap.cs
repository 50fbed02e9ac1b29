// A stand-in for the SqlSugar ORM, written for this project: how entity classes map to tables,
// and how values travel between .NET and MySQL.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>One mapped property: its column name and whether it is part of the key.</summary>
    internal sealed class ColumnMap
    {
        public ColumnMap(PropertyInfo property, SugarColumn options)
        {
            Property = property;
            Name = string.IsNullOrEmpty(options?.ColumnName) ? property.Name : options.ColumnName;
            IsKey = options != null && options.IsPrimaryKey;
        }

        public PropertyInfo Property { get; }

        public string Name { get; }

        public bool IsKey { get; }

        public string Quoted => "`" + Name + "`";
    }

    /// <summary>
    /// Table and columns of an entity class: [SugarTable] name or the class name; every public
    /// read/write property not marked IsIgnore, named by [SugarColumn(ColumnName)] or itself.
    /// </summary>
    internal sealed class EntityMap
    {
        private static readonly ConcurrentDictionary<Type, EntityMap> Cache = new ConcurrentDictionary<Type, EntityMap>();
        private readonly Dictionary<string, ColumnMap> _byColumn = new Dictionary<string, ColumnMap>(StringComparer.OrdinalIgnoreCase);

        private EntityMap(Type type)
        {
            TableName = type.GetCustomAttribute<SugarTable>()?.TableName ?? type.Name;
            Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .Select(p => new { Property = p, Options = p.GetCustomAttribute<SugarColumn>() })
                .Where(p => p.Options == null || !p.Options.IsIgnore)
                .Select(p => new ColumnMap(p.Property, p.Options))
                .ToList();
            Keys = Columns.Where(c => c.IsKey).ToList();
            foreach (ColumnMap column in Columns)
            {
                _byColumn.TryAdd(column.Name, column);
            }
        }

        public string TableName { get; }

        public string QuotedTable => "`" + TableName + "`";

        public List<ColumnMap> Columns { get; }

        public List<ColumnMap> Keys { get; }

        public static EntityMap Of(Type type) => Cache.GetOrAdd(type, t => new EntityMap(t));

        /// <summary>The column of a property used in an expression.</summary>
        public ColumnMap ColumnOf(MemberInfo member) => Columns.FirstOrDefault(c => c.Property.Name == member.Name)
            ?? throw new NotSupportedException($"{member.Name} is not a mapped column of {TableName}.");

        /// <summary>The key condition of an entity: every key column equal to its value.</summary>
        public string KeyWhere(object entity, List<MySqlParameter> parameters)
        {
            if (Keys.Count == 0)
            {
                throw new InvalidOperationException($"{TableName} has no [SugarColumn(IsPrimaryKey = true)] property to find the row by.");
            }
            return string.Join(" AND ", Keys.Select(k => k.Quoted + " = " + Values.Add(parameters, k.Property.GetValue(entity))));
        }

        /// <summary>Prepares a row reader for a result set: columns match properties ignoring
        /// case; NULL leaves the property at its default.</summary>
        public Func<T> Reader<T>(IDataRecord record) where T : new()
        {
            var slots = new ColumnMap[record.FieldCount];
            for (int i = 0; i < slots.Length; i++)
            {
                _byColumn.TryGetValue(record.GetName(i), out slots[i]);
            }
            return () =>
            {
                var entity = new T();
                for (int i = 0; i < slots.Length; i++)
                {
                    object value = slots[i] == null ? null : record.GetValue(i);
                    if (value != null && !(value is DBNull))
                    {
                        slots[i].Property.SetValue(entity, Values.ToType(value, slots[i].Property.PropertyType));
                    }
                }
                return entity;
            };
        }
    }

    /// <summary>Conversions of values read from and sent to the server.</summary>
    internal static class Values
    {
        /// <summary>Converts a value read from the server to a .NET type; NULL gives the type's default.</summary>
        public static object ToType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            }
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target == typeof(string))
            {
                return value.ToString();
            }
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>Adds a value to a parameter list under the next free name, @p{n}, and returns the name.</summary>
        public static string Add(List<MySqlParameter> parameters, object value)
        {
            string name = "@p" + parameters.Count;
            parameters.Add(Parameter(name, value));
            return name;
        }

        /// <summary>A parameter for a value sent to the server; null goes as NULL.</summary>
        public static MySqlParameter Parameter(string name, object value)
        {
            return new MySqlParameter(name, value ?? DBNull.Value);
        }
    }
}
