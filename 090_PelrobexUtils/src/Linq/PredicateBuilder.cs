using System;
using System.Linq;
using System.Linq.Expressions;

namespace Pelrobex.Utils.Linq
{
    /// <summary>
    /// Builds a predicate expression from parts, for queries that combine a variable number of conditions.
    /// </summary>
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return item => true;
        }

        public static Expression<Func<T, bool>> And<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            InvocationExpression invokedRight = Expression.Invoke(right, left.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, invokedRight), left.Parameters);
        }
    }
}
