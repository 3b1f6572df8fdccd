/*
 * Builds the predicate type => type.<propertyName>.Equals(sessionId) for LINQ filters. The named
 * property must be a non-nullable int, because Equals(int) is called on it.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace WeltaTra.Domain.Helpers
{
    public static class ExpressionBuilder
    {
        public static Expression<Func<T, bool>> Igual<T>(string propertyName, int sessionId)
        {
            var parameter = Expression.Parameter(typeof(T), "type");
            var property = Expression.Property(parameter, propertyName);
            var method = typeof(int).GetMethod("Equals", new Type[] { typeof(int) });
            var right = Expression.Constant(sessionId, typeof(int));
            return Expression.Lambda<Func<T, bool>>(Expression.Call(property, method, right), parameter);
        }
    }
}
