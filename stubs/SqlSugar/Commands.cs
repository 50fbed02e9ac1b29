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
    /// Inserts rows into T's table: whole entities (every mapped column), or one object whose
    /// properties named like T's give the values (columns it lacks are left out).
    /// </summary>
    public class SugarInsertable<T> where T : class, new()
    {
        private readonly AdoProvider _ado;
        private readonly object[] _rows;
        private readonly bool _entities;

        internal SugarInsertable(AdoProvider ado, object[] rows, bool entities)
        {
            _ado = ado;
            _rows = rows;
            _entities = entities;
        }

        /// <summary>Runs one INSERT of all the rows; returns the number inserted.</summary>
        public int ExecuteCommand()
        {
            if (_rows.Length == 0)
            {
                return 0;
            }
            EntityMap map = EntityMap.Of(typeof(T));
            Type sourceType = _rows[0].GetType();
            var columns = map.Columns
                .Select(c => new { Column = c, Source = _entities ? c.Property : sourceType.GetProperty(c.Property.Name) })
                .Where(c => c.Source != null && c.Source.CanRead)
                .ToList();
            var parameters = new List<MySqlParameter>();
            List<string> values = _rows
                .Select(row => "(" + string.Join(", ", columns.Select(c => Values.Add(parameters, c.Source.GetValue(row)))) + ")")
                .ToList();
            string sql = $"INSERT INTO {map.QuotedTable} ({string.Join(", ", columns.Select(c => c.Column.Quoted))}) VALUES {string.Join(", ", values)}";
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
