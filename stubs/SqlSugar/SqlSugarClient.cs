// A stand-in for the SqlSugar ORM, written for this project: the client, its settings and its
// connection handling. Only the members the project calls are here.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>The database kinds the stand-in speaks: MySQL only.</summary>
    public enum DbType { MySql }

    /// <summary>Sort direction of an order expression.</summary>
    public enum OrderByType { Asc, Desc }

    /// <summary>Kind of join between two tables.</summary>
    public enum JoinType { Inner, Left }

    /// <summary>A custom SQL function; accepted for configuration, no caller defines one.</summary>
    public class SqlFuncExternal
    {
    }

    /// <summary>Services plugged into the client; only the custom SQL functions list.</summary>
    public class ConfigureExternalServices
    {
        public List<SqlFuncExternal> SqlFuncServices { get; set; }
    }

    /// <summary>Settings of a <see cref="SqlSugarClient"/>.</summary>
    public class ConnectionConfig
    {
        public string ConnectionString { get; set; }

        public DbType DbType { get; set; }

        /// <summary>True: each command outside a transaction opens and closes its own connection.
        /// False: the client keeps one connection open until it is disposed.</summary>
        public bool IsAutoCloseConnection { get; set; }

        public ConfigureExternalServices ConfigureExternalServices { get; set; }
    }

    /// <summary>A named value for raw SQL; the name may be given with or without '@'.</summary>
    public class SugarParameter
    {
        public SugarParameter(string name, object value)
        {
            ParameterName = name.StartsWith("@") ? name : "@" + name;
            Value = value;
        }

        public string ParameterName { get; }

        public object Value { get; }
    }

    /// <summary>Result of the join lambda of <see cref="SqlSugarClient.Queryable{T1, T2}"/>; the
    /// lambda is read as an expression, so its condition is translated, never run.</summary>
    public class JoinQueryInfos
    {
        public JoinQueryInfos(JoinType joinType, bool joinWhere)
        {
            JoinType = joinType;
            JoinWhere = joinWhere;
        }

        public JoinType JoinType { get; }

        public bool JoinWhere { get; }
    }

    /// <summary>
    /// Runs the SQL of one client: on a connection of its own per command, or on the client's
    /// kept connection while a transaction is open (or when connections are not auto-closed).
    /// </summary>
    public class AdoProvider
    {
        private readonly ConnectionConfig _config;
        private MySqlConnection _connection;
        private MySqlTransaction _transaction;

        internal AdoProvider(ConnectionConfig config) => _config = config;

        /// <summary>Kept for the callers' configuration; the stand-in writes no SQL log.</summary>
        public bool IsEnableLogEvent { get; set; }

        internal void BeginTran()
        {
            if (_transaction != null)
            {
                throw new InvalidOperationException("A transaction is already open on this client.");
            }
            _transaction = Connection().BeginTransaction();
        }

        /// <summary>Commits or rolls back the open transaction, if any.</summary>
        internal void EndTran(bool commit)
        {
            try
            {
                if (commit)
                {
                    _transaction?.Commit();
                }
                else
                {
                    _transaction?.Rollback();
                }
            }
            finally
            {
                _transaction?.Dispose();
                _transaction = null;
                if (_config.IsAutoCloseConnection)
                {
                    Close();
                }
            }
        }

        /// <summary>Closes the kept connection; an uncommitted transaction is rolled back.</summary>
        internal void Close()
        {
            _transaction?.Dispose();
            _transaction = null;
            _connection?.Dispose();
            _connection = null;
        }

        internal int ExecuteCommand(string sql, IEnumerable<MySqlParameter> parameters) => Run(sql, parameters, cmd => cmd.ExecuteNonQuery());

        internal object GetScalar(string sql, IEnumerable<MySqlParameter> parameters) => Run(sql, parameters, cmd => cmd.ExecuteScalar());

        /// <summary>Runs a query and makes one item of every row with <paramref name="readRow"/>.</summary>
        internal List<TRow> Query<TRow>(string sql, IEnumerable<MySqlParameter> parameters, Func<MySqlDataReader, TRow> readRow)
        {
            return Run(sql, parameters, cmd =>
            {
                var rows = new List<TRow>();
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(readRow(reader));
                    }
                }
                return rows;
            });
        }

        private MySqlConnection Connection()
        {
            if (_connection == null)
            {
                _connection = new MySqlConnection(_config.ConnectionString);
                _connection.Open();
            }
            return _connection;
        }

        private TResult Run<TResult>(string sql, IEnumerable<MySqlParameter> parameters, Func<MySqlCommand, TResult> action)
        {
            bool kept = _transaction != null || !_config.IsAutoCloseConnection;
            try
            {
                using (var cmd = new MySqlCommand(sql, Connection(), _transaction))
                {
                    foreach (MySqlParameter p in parameters)
                    {
                        cmd.Parameters.Add(p.Clone());
                    }
                    return action(cmd);
                }
            }
            finally
            {
                if (!kept)
                {
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// Entry point of the ORM: builds queries and commands for entity classes and raw tables.
    /// Server errors surface as <see cref="MySqlException"/>.
    /// </summary>
    public class SqlSugarClient : IDisposable
    {
        public SqlSugarClient(ConnectionConfig config) => Ado = new AdoProvider(config ?? throw new ArgumentNullException(nameof(config)));

        public AdoProvider Ado { get; }

        /// <summary>Writes entity classes from the tables of the connected database.</summary>
        public DbFirstProvider DbFirst => new DbFirstProvider(Ado);

        public SugarQueryable<T> Queryable<T>() where T : class, new() => new SugarQueryable<T>(Ado, EntityMap.Of(typeof(T)).QuotedTable, null);

        /// <summary>Two-table join; the first table is aliased t1, the second t2, and rows are T1's.</summary>
        public SugarQueryable<T1, T2> Queryable<T1, T2>(Expression<Func<T1, T2, JoinQueryInfos>> joinExpression)
            where T1 : class, new()
            where T2 : class, new() => new SugarQueryable<T1, T2>(Ado, joinExpression);

        /// <summary>Raw query over a table by name, with a short alias for SQL text.</summary>
        public SugarRawQueryable Queryable(string tableName, string shortName) => new SugarRawQueryable(Ado, tableName, shortName);

        public SugarInsertable<T> Insertable<T>(T entity) where T : class, new() => new SugarInsertable<T>(Ado, new object[] { entity });

        public SugarInsertable<T> Insertable<T>(List<T> entities) where T : class, new() => new SugarInsertable<T>(Ado, entities.ToArray());

        public SugarUpdateable<T> Updateable<T>(T entity) where T : class, new() => new SugarUpdateable<T>(Ado, entity);

        /// <summary>An update with no entity: SetColumns gives what it sets.</summary>
        public SugarUpdateable<T> Updateable<T>() where T : class, new() => new SugarUpdateable<T>(Ado, null);

        public SugarDeleteable<T> Deleteable<T>(T entity) where T : class, new() => new SugarDeleteable<T>(Ado, entity, null);

        public SugarDeleteable<T> Deleteable<T>(Expression<Func<T, bool>> expression) where T : class, new() => new SugarDeleteable<T>(Ado, null, expression);

        /// <summary>Opens a transaction: the commands up to CommitTran or RollbackTran share its connection.</summary>
        public void BeginTran() => Ado.BeginTran();

        public void CommitTran() => Ado.EndTran(true);

        /// <summary>Rolls back the open transaction; does nothing when none is open.</summary>
        public void RollbackTran() => Ado.EndTran(false);

        /// <summary>Closes the client's connection; an uncommitted transaction is rolled back.</summary>
        public void Dispose() => Ado.Close();
    }
}
