/*
 * Builds a predicate one filter at a time: start from True<T>() and chain And calls. Each And
 * rewrites the right lambda's parameter to the left one's, so the combined tree declares and uses
 * a single parameter.
 */
using System;
using System.Linq.Expressions;

namespace XCommon.SqlSugar
{
    /// <summary>
    /// Builds query conditions one filter at a time.
    /// </summary>
    public static class LinqExtensions
    {
        /// <summary>
        /// 恒真条件
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return it => true;
        }

        /// <summary>
        /// 并且：把 right 的参数换成 left 的参数后合成一个条件
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            // Without this swap the body would still use right's parameter, which the new lambda
            // does not declare, and compiling the lambda would throw; for example,
            // True<UserInfo>().And(u => u.status == 1) becomes it => true && it.status == 1.
            Expression body = new ParameterReplacer(right.Parameters[0], left.Parameters[0]).Visit(right.Body);
            // AndAlso short-circuits, and reusing left.Parameters keeps the left lambda's
            // parameter name.
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, body), left.Parameters);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression m_from;
            private readonly ParameterExpression m_to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                m_from = from;
                m_to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Parameters are matched by reference, so only right's own parameter is replaced
                // and any other parameter is left as it is.
                return node == m_from ? m_to : base.VisitParameter(node);
            }
        }
    }
}
