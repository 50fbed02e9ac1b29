// A stand-in for the SqlSugar ORM, written for this project: entity classes written from the
// tables of the connected database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>
    /// Writes one C# class file per table of the connected database (information_schema,
    /// TABLE_SCHEMA = DATABASE()). Each Setting... method receives the current template and keeps
    /// the one it returns. Placeholders: class {using} {Namespace} {ClassDescription} {SugarTable}
    /// {ClassName} {PropertyName} (all the properties); property description
    /// {PropertyDescription}; property {SugarColumn} {PropertyType} {PropertyName}.
    /// </summary>
    public class DbFirstProvider
    {
        private readonly AdoProvider _ado;
        private string _classTemplate = "{using}\r\n\r\nnamespace {Namespace}\r\n{\r\n    {ClassDescription}{SugarTable}\r\n"
            + "    public partial class {ClassName}\r\n    {\r\n{PropertyName}\r\n    }\r\n}\r\n";
        private string _namespaceTemplate = "using System;\r\nusing System.Linq;\r\nusing System.Text;\r\nusing SqlSugar;";
        private string _propertyDescriptionTemplate = "           /// <summary>\r\n           /// {PropertyDescription}\r\n           /// </summary>";
        private string _propertyTemplate = "{SugarColumn}\r\n           public {PropertyType} {PropertyName} {get;set;}\r\n";

        internal DbFirstProvider(AdoProvider ado) => _ado = ado;

        public DbFirstProvider SettingClassTemplate(Func<string, string> func)
        {
            _classTemplate = func(_classTemplate);
            return this;
        }

        public DbFirstProvider SettingNamespaceTemplate(Func<string, string> func)
        {
            _namespaceTemplate = func(_namespaceTemplate);
            return this;
        }

        public DbFirstProvider SettingPropertyDescriptionTemplate(Func<string, string> func)
        {
            _propertyDescriptionTemplate = func(_propertyDescriptionTemplate);
            return this;
        }

        public DbFirstProvider SettingPropertyTemplate(Func<string, string> func)
        {
            _propertyTemplate = func(_propertyTemplate);
            return this;
        }

        /// <summary>Writes {ClassName}.cs for every table into <paramref name="directoryPath"/>, created if missing.</summary>
        public void CreateClassFile(string directoryPath, string nameSpace)
        {
            var none = new List<MySqlParameter>();
            var tables = _ado.Query("SELECT TABLE_NAME, TABLE_COMMENT FROM information_schema.TABLES "
                + "WHERE TABLE_SCHEMA = DATABASE() AND TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_NAME", none,
                r => new { Name = r.GetString(0), Comment = r.IsDBNull(1) ? "" : r.GetString(1) });
            // Neither IS_NULLABLE nor auto-increment is read, so every generated property is
            // non-nullable and key columns never get IsIdentity; SqlSugar's own DbFirst emits
            // nullable types such as int? for nullable columns and IsIdentity=true for identity
            // keys.
            var columns = _ado.Query("SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE, COLUMN_TYPE, COLUMN_KEY, COLUMN_COMMENT "
                + "FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() ORDER BY TABLE_NAME, ORDINAL_POSITION", none,
                r => new
                {
                    Table = r.GetString(0),
                    Name = r.GetString(1),
                    Type = CSharpType(r.GetString(2).ToLowerInvariant(), r.GetString(3).ToLowerInvariant()),
                    IsKey = r.GetString(4) == "PRI",
                    Comment = r.IsDBNull(5) ? "" : r.GetString(5),
                });
            Directory.CreateDirectory(directoryPath);
            foreach (var table in tables)
            {
                IEnumerable<string> properties = columns
                    .Where(c => string.Equals(c.Table, table.Name, StringComparison.OrdinalIgnoreCase))
                    .Select(c => NonBlankLines(_propertyDescriptionTemplate.Replace("{PropertyDescription}", c.Comment) + "\r\n"
                        + _propertyTemplate.Replace("{SugarColumn}", c.IsKey ? "           [SugarColumn(IsPrimaryKey=true)]" : "")
                            .Replace("{PropertyType}", c.Type)
                            .Replace("{PropertyName}", c.Name)));
                string description = table.Comment.Length == 0 ? "" : $"/// <summary>\r\n    /// {table.Comment}\r\n    /// </summary>\r\n    ";
                string text = _classTemplate
                    .Replace("{using}", _namespaceTemplate)
                    .Replace("{Namespace}", nameSpace)
                    .Replace("{ClassDescription}", description)
                    .Replace("{SugarTable}", $"[SugarTable(\"{table.Name}\")]")
                    .Replace("{ClassName}", table.Name)
                    .Replace("{PropertyName}", string.Join("\r\n\r\n", properties));
                File.WriteAllText(Path.Combine(directoryPath, table.Name + ".cs"), text, Encoding.UTF8);
            }
        }

        private static string NonBlankLines(string text) =>
            string.Join("\r\n", text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0));

        /// <summary>The C# type of a column from its DATA_TYPE and COLUMN_TYPE.</summary>
        private static string CSharpType(string dataType, string columnType) => dataType switch
        {
            "bit" => "bool",
            "tinyint" => columnType.StartsWith("tinyint(1)") ? "bool" : "int",
            "smallint" or "mediumint" or "int" => "int",
            "bigint" => "long",
            "float" or "double" => "double",
            "decimal" => "decimal",
            "date" or "datetime" or "timestamp" => "DateTime",
            _ => "string",
        };
    }
}
