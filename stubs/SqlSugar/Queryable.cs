// A stand-in for the SqlSugar ORM, written for this project: queries over entity tables, a
// two-table join, and raw table queries giving ExpandoObject rows.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>
    /// A query whose rows are T. Where, OrderBy and Take only record their part; each result
    /// method (ToList, Count, ...) runs one SELECT, so the same query can run any number of times.
    /// A single-table query uses no table alias; in a join T's table is t1.
    /// </summary>
    public class SugarQueryable<T> where T : class, new()
    {
        private readonly AdoProvider _ado;
        private readonly string _alias;
        private readonly List<string> _where = new List<string>();
        private readonly List<string> _orderBy = new List<string>();
        private int? _take;

        internal SugarQueryable(AdoProvider ado, string from, string alias)
        {
            _ado = ado;
            From = from;
            _alias = alias;
        }

        internal string From { get; set; }

        internal List<MySqlParameter> Parameters { get; } = new List<MySqlParameter>();

        /// <summary>Adds a condition; several Where calls are ANDed.</summary>
        public SugarQueryable<T> Where(Expression<Func<T, bool>> expression)
        {
            AddWhere(expression, _alias);
            return this;
        }

        public SugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc)
        {
            _orderBy.Add(ExpressionToSql.Value(expression, new[] { _alias }, Parameters) + (type == OrderByType.Desc ? " DESC" : " ASC"));
            return this;
        }

        /// <summary>Adds raw ORDER BY text, such as "name Asc".</summary>
        public SugarQueryable<T> OrderBy(string orderBy)
        {
            _orderBy.Add(orderBy);
            return this;
        }

        public SugarQueryable<T> Take(int num)
        {
            _take = num;
            return this;
        }

        public List<T> ToList() => Select(_take, 0);

        /// <summary>One page (pageIndex counts from 1); <paramref name="totalNumber"/> gets the count of all matching rows.</summary>
        public List<T> ToPageList(int pageIndex, int pageSize, ref int totalNumber)
        {
            totalNumber = Count();
            return Select(pageSize, (Math.Max(pageIndex, 1) - 1) * pageSize);
        }

        /// <summary>The only matching row, null when none; throws when there are several.</summary>
        public T Single()
        {
            List<T> rows = Select(2, 0);
            if (rows.Count > 1)
            {
                throw new InvalidOperationException($"Single found more than one row of {typeof(T).Name}.");
            }
            return rows.FirstOrDefault();
        }

        /// <summary>Adds the condition to the query, as Where does, then runs <see cref="Single()"/>.</summary>
        public T Single(Expression<Func<T, bool>> expression) => Where(expression).Single();

        /// <summary>The first row; throws when there is none.</summary>
        public T First()
        {
            List<T> rows = Select(1, 0);
            if (rows.Count == 0)
            {
                throw new InvalidOperationException($"First found no row of {typeof(T).Name}.");
            }
            return rows[0];
        }

        public int Count() => Convert.ToInt32(_ado.GetScalar($"SELECT COUNT(*) FROM {From}{WhereSql}", Parameters));

        /// <summary>The largest value, or default(TResult) when no row matches.</summary>
        public TResult Max<TResult>(Expression<Func<T, TResult>> expression) => Aggregate<TResult>("MAX", expression);

        /// <summary>The smallest value, or default(TResult) when no row matches.</summary>
        public TResult Min<TResult>(Expression<Func<T, TResult>> expression) => Aggregate<TResult>("MIN", expression);

        private protected void AddWhere(LambdaExpression expression, params string[] aliases) =>
            _where.Add(ExpressionToSql.Predicate(expression, aliases, Parameters));

        private string WhereSql => _where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _where);

        private TResult Aggregate<TResult>(string function, LambdaExpression expression)
        {
            string value = ExpressionToSql.Value(expression, new[] { _alias }, Parameters);
            object result = _ado.GetScalar($"SELECT {function}({value}) FROM {From}{WhereSql}", Parameters);
            return (TResult)Values.ToType(result, typeof(TResult));
        }

        private List<T> Select(int? limit, int offset)
        {
            string sql = $"SELECT {(_alias == null ? "*" : _alias + ".*")} FROM {From}{WhereSql}"
                + (_orderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _orderBy))
                + (limit.HasValue ? $" LIMIT {limit.Value} OFFSET {offset}" : "");
            Func<T> read = null;
            return _ado.Query(sql, Parameters, reader => (read ??= EntityMap.Of(typeof(T)).Reader<T>(reader))());
        }
    }

    /// <summary>
    /// A join of T1 (alias t1) and T2 (alias t2) giving T1 rows. Lambda parameters bind by
    /// position: the first to t1, the second to t2, whatever their names.
    /// </summary>
    public class SugarQueryable<T1, T2> : SugarQueryable<T1>
        where T1 : class, new()
        where T2 : class, new()
    {
        private static readonly string[] Aliases = { "t1", "t2" };

        internal SugarQueryable(AdoProvider ado, Expression<Func<T1, T2, JoinQueryInfos>> joinExpression)
            : base(ado, null, "t1")
        {
            if (!(joinExpression.Body is NewExpression info) || info.Arguments.Count != 2)
            {
                throw new NotSupportedException("The join lambda must be new JoinQueryInfos(joinType, condition).");
            }
            var type = (JoinType)ExpressionToSql.Evaluate(info.Arguments[0]);
            string on = ExpressionToSql.Predicate(Expression.Lambda(info.Arguments[1], joinExpression.Parameters), Aliases, Parameters);
            From = $"{EntityMap.Of(typeof(T1)).QuotedTable} t1 {(type == JoinType.Left ? "LEFT" : "INNER")} JOIN "
                + $"{EntityMap.Of(typeof(T2)).QuotedTable} t2 ON {on}";
        }

        /// <summary>Adds a condition over both tables.</summary>
        public SugarQueryable<T1, T2> Where(Expression<Func<T1, T2, bool>> expression)
        {
            AddWhere(expression, Aliases);
            return this;
        }
    }

    /// <summary>
    /// A raw query over a table by name and its joins, with SQL text written by the caller. Rows
    /// come back as ExpandoObjects keyed by the column labels the server returns; when two
    /// columns share a label the later one wins. Public so that callers can use it as dynamic.
    /// </summary>
    public class SugarRawQueryable
    {
        private readonly AdoProvider _ado;
        private readonly List<MySqlParameter> _parameters = new List<MySqlParameter>();
        private string _from;
        private string _select = "*";

        internal SugarRawQueryable(AdoProvider ado, string tableName, string shortName)
        {
            _ado = ado;
            _from = $"`{tableName}` {shortName}";
        }

        public SugarRawQueryable AddJoinInfo(string tableName, string shortName, string joinWhere, JoinType type = JoinType.Left)
        {
            _from += $" {(type == JoinType.Left ? "LEFT" : "INNER")} JOIN `{tableName}` {shortName} ON {joinWhere}";
            return this;
        }

        /// <summary>Adds a <see cref="SugarParameter"/> (or several), or every property of an
        /// object (anonymous or not) as @PropertyName.</summary>
        public SugarRawQueryable AddParameters(object parameters)
        {
            IEnumerable<SugarParameter> list = parameters as IEnumerable<SugarParameter>
                ?? (parameters is SugarParameter one
                    ? new[] { one }
                    : parameters?.GetType().GetProperties().Select(p => new SugarParameter(p.Name, p.GetValue(parameters))));
            foreach (SugarParameter p in list ?? Enumerable.Empty<SugarParameter>())
            {
                _parameters.RemoveAll(x => x.ParameterName == p.ParameterName);
                _parameters.Add(Values.Parameter(p.ParameterName, p.Value));
            }
            return this;
        }

        /// <summary>Sets the column list, such as "t.*,l.name".</summary>
        public SugarRawQueryable Select(string selectValue)
        {
            _select = selectValue;
            return this;
        }

        public List<ExpandoObject> ToList()
        {
            return _ado.Query($"SELECT {_select} FROM {_from}", _parameters, reader =>
            {
                IDictionary<string, object> row = new ExpandoObject();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                }
                return (ExpandoObject)row;
            });
        }
    }
}
