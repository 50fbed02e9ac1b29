// A stand-in for the SqlSugar ORM, written for this project: lambda expressions over entities
// translated to MySQL text, every value sent as a parameter.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>
    /// Translates a lambda over entities into SQL. Members of the lambda's parameters become
    /// columns (alias.`column` when the parameter has an alias); any part that touches none of the
    /// parameters is evaluated and sent as a parameter named @p{n}, n being the position in the
    /// shared parameter list. Comparisons with null become IS [NOT] NULL.
    /// </summary>
    internal sealed class ExpressionToSql
    {
        private static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
        {
            [ExpressionType.Equal] = "=",
            [ExpressionType.NotEqual] = "<>",
            [ExpressionType.LessThan] = "<",
            [ExpressionType.LessThanOrEqual] = "<=",
            [ExpressionType.GreaterThan] = ">",
            [ExpressionType.GreaterThanOrEqual] = ">=",
        };

        private readonly Dictionary<ParameterExpression, string> _aliases = new Dictionary<ParameterExpression, string>();
        private readonly List<MySqlParameter> _parameters;

        /// <summary>Binds the lambda's parameters by position to <paramref name="aliases"/> (null: no alias).</summary>
        private ExpressionToSql(LambdaExpression lambda, string[] aliases, List<MySqlParameter> parameters)
        {
            for (int i = 0; i < lambda.Parameters.Count; i++)
            {
                _aliases[lambda.Parameters[i]] = i < aliases.Length ? aliases[i] : null;
            }
            _parameters = parameters;
        }

        /// <summary>A boolean lambda as a condition.</summary>
        public static string Predicate(LambdaExpression lambda, string[] aliases, List<MySqlParameter> parameters)
        {
            return new ExpressionToSql(lambda, aliases, parameters).Predicate(lambda.Body);
        }

        /// <summary>A lambda as a value, such as the column of an order or an aggregate.</summary>
        public static string Value(LambdaExpression lambda, string[] aliases, List<MySqlParameter> parameters)
        {
            return new ExpressionToSql(lambda, aliases, parameters).Operand(lambda.Body, out _);
        }

        /// <summary>Runs an expression that uses no lambda parameter.</summary>
        public static object Evaluate(Expression e)
        {
            switch (e)
            {
                case ConstantExpression constant:
                    return constant.Value;
                case MemberExpression member when member.Expression == null || member.Expression is ConstantExpression:
                    object target = (member.Expression as ConstantExpression)?.Value;
                    return member.Member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member.Member).GetValue(target);
                default:
                    return Expression.Lambda<Func<object>>(Expression.Convert(e, typeof(object))).Compile(true)();
            }
        }

        private string Predicate(Expression e)
        {
            if (!UsesParameters(e))
            {
                return true.Equals(Evaluate(e)) ? "1=1" : "1=0";
            }
            switch (e)
            {
                case BinaryExpression b when b.NodeType == ExpressionType.AndAlso:
                    return $"({Predicate(b.Left)} AND {Predicate(b.Right)})";
                case BinaryExpression b when b.NodeType == ExpressionType.OrElse:
                    return $"({Predicate(b.Left)} OR {Predicate(b.Right)})";
                case BinaryExpression b when Operators.ContainsKey(b.NodeType):
                    return Compare(b.Left, b.Right, Operators[b.NodeType]);
                case UnaryExpression u when u.NodeType == ExpressionType.Not:
                    return $"NOT ({Predicate(u.Operand)})";
                case UnaryExpression u when u.NodeType == ExpressionType.Convert:
                    return Predicate(u.Operand);
                case MethodCallExpression call when call.Method.Name == "Equals" && call.Object != null && call.Arguments.Count == 1:
                    return Compare(call.Object, call.Arguments[0], "=");
                case MethodCallExpression call when call.Method.Name == "Contains" && call.Method.DeclaringType == typeof(string) && call.Arguments.Count == 1:
                    return $"{Operand(call.Object, out _)} LIKE {Like(call.Arguments[0])}";
            }
            throw new NotSupportedException($"The SqlSugar stand-in cannot translate the condition {e}.");
        }

        private string Compare(Expression left, Expression right, string op)
        {
            string l = Operand(left, out bool leftNull);
            string r = Operand(right, out bool rightNull);
            if ((leftNull || rightNull) && (op == "=" || op == "<>"))
            {
                return $"{(leftNull ? r : l)} IS {(op == "=" ? "" : "NOT ")}NULL";
            }
            return $"{l} {op} {r}";
        }

        private string Operand(Expression e, out bool isNull)
        {
            isNull = false;
            if (!UsesParameters(e))
            {
                object value = Evaluate(e);
                isNull = value == null;
                return isNull ? "NULL" : Values.Add(_parameters, value);
            }
            switch (e)
            {
                case UnaryExpression u when u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.ConvertChecked || u.NodeType == ExpressionType.TypeAs:
                    return Operand(u.Operand, out isNull);
                case MemberExpression member when member.Expression is ParameterExpression p && _aliases.ContainsKey(p):
                    string column = EntityMap.Of(p.Type).ColumnOf(member.Member).Quoted;
                    return _aliases[p] == null ? column : _aliases[p] + "." + column;
                case MethodCallExpression call when call.Method.Name == "ToString" && call.Object != null && call.Arguments.Count == 0:
                    return $"CAST({Operand(call.Object, out _)} AS CHAR)";
            }
            throw new NotSupportedException($"The SqlSugar stand-in cannot translate the value {e}.");
        }

        /// <summary>The pattern of a Contains: a '%v%' parameter, or CONCAT around a column.</summary>
        private string Like(Expression e)
        {
            return UsesParameters(e)
                ? $"CONCAT('%', {Operand(e, out _)}, '%')"
                : Values.Add(_parameters, "%" + Evaluate(e) + "%");
        }

        private bool UsesParameters(Expression e)
        {
            var finder = new ParameterFinder(_aliases.Keys);
            finder.Visit(e);
            return finder.Found;
        }

        /// <summary>Tells whether an expression uses any of the given lambda parameters.</summary>
        private sealed class ParameterFinder : ExpressionVisitor
        {
            private readonly ICollection<ParameterExpression> _parameters;

            public ParameterFinder(ICollection<ParameterExpression> parameters) => _parameters = parameters;

            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found |= _parameters.Contains(node);
                return node;
            }
        }
    }
}
