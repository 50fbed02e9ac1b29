// A stand-in for the SqlSugar ORM, written for this project: the mapping attributes of the entities.
using System;

namespace SqlSugar
{
    /// <summary>
    /// Names the table an entity class maps to; without it the class name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SugarTable : Attribute
    {
        public SugarTable(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }

    /// <summary>
    /// Column options of an entity property: key, column name, or left out of every command.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public bool IsPrimaryKey { get; set; }

        public string ColumnName { get; set; }

        public bool IsIgnore { get; set; }
    }
}
