// A stand-in for the SqlSugar ORM, written for this project: INSERT, UPDATE and DELETE of
// entities. Each ExecuteCommand runs one statement and returns the rows it affected.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>
    /// Inserts whole entities into T's table, every mapped column.
    /// </summary>
    public class SugarInsertable<T> where T : class, new()
    {
        private readonly AdoProvider _ado;
        private readonly object[] _rows;

        internal SugarInsertable(AdoProvider ado, object[] rows)
        {
            _ado = ado;
            _rows = rows;
        }

        /// <summary>Runs one INSERT of all the rows; returns the number inserted.</summary>
        public int ExecuteCommand()
        {
            if (_rows.Length == 0)
            {
                return 0;
            }
            EntityMap map = EntityMap.Of(typeof(T));
            var parameters = new List<MySqlParameter>();
            List<string> values = _rows
                .Select(row => "(" + string.Join(", ", map.Columns.Select(c => Values.Add(parameters, c.Property.GetValue(row)))) + ")")
                .ToList();
            string sql = $"INSERT INTO {map.QuotedTable} ({string.Join(", ", map.Columns.Select(c => c.Quoted))}) VALUES {string.Join(", ", values)}";
            return _ado.ExecuteCommand(sql, parameters);
        }
    }

    /// <summary>
    /// Updates T's table from an entity: every non-key column is SET, the row found by the key
    /// columns, or by the Where condition when one is given. Key columns are never SET. SetColumns
    /// sets its own columns instead of the entity's.
    /// </summary>
    public class SugarUpdateable<T> where T : class, new()
    {
        private readonly AdoProvider _ado;
        private readonly T _entity;
        private readonly List<MySqlParameter> _parameters = new List<MySqlParameter>();
        private string _where;
        private string _set;

        internal SugarUpdateable(AdoProvider ado, T entity)
        {
            _ado = ado;
            _entity = entity;
        }

        /// <summary>SETs the column of a condition such as it => it.Column == value instead of the entity's columns.</summary>
        public SugarUpdateable<T> SetColumns(Expression<Func<T, bool>> expression)
        {
            _set = ExpressionToSql.Predicate(expression, new string[1], _parameters);
            return this;
        }

        /// <summary>Finds the rows by this condition instead of the key; several calls are ANDed.</summary>
        public SugarUpdateable<T> Where(Expression<Func<T, bool>> expression)
        {
            string condition = ExpressionToSql.Predicate(expression, new string[1], _parameters);
            _where = _where == null ? condition : $"{_where} AND {condition}";
            return this;
        }

        public int ExecuteCommand()
        {
            EntityMap map = EntityMap.Of(typeof(T));
            var parameters = new List<MySqlParameter>(_parameters);
            string set = _set ?? string.Join(", ", map.Columns.Where(c => !c.IsKey).Select(c => c.Quoted + " = " + Values.Add(parameters, c.Property.GetValue(_entity))));
            string where = _where ?? map.KeyWhere(_entity, parameters);
            return _ado.ExecuteCommand($"UPDATE {map.QuotedTable} SET {set} WHERE {where}", parameters);
        }
    }

    /// <summary>Deletes rows of T's table: the entity's row by its key columns, or the rows matching a condition.</summary>
    public class SugarDeleteable<T> where T : class, new()
    {
        private readonly AdoProvider _ado;
        private readonly T _entity;
        private readonly Expression<Func<T, bool>> _expression;

        internal SugarDeleteable(AdoProvider ado, T entity, Expression<Func<T, bool>> expression)
        {
            _ado = ado;
            _entity = entity;
            _expression = expression;
        }

        public int ExecuteCommand()
        {
            EntityMap map = EntityMap.Of(typeof(T));
            var parameters = new List<MySqlParameter>();
            string where = _expression != null
                ? ExpressionToSql.Predicate(_expression, new string[1], parameters)
                : map.KeyWhere(_entity, parameters);
            return _ado.ExecuteCommand($"DELETE FROM {map.QuotedTable} WHERE {where}", parameters);
        }
    }
}
