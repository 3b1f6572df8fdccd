/*
 * Query helpers that narrow IQueryable sources by user permission or by text match, plus a
 * conversion from string to a positive int.
 */
using WeltaTra.Domain.Interfaces;
using WeltaTra.Domain.Models;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace WeltaTra.Domain.Helpers
{
    public static class ExtendsMetods
    {
        public static IQueryable<T> VerificaPermissao<T>(this IQueryable<T> source, IUsuarioSessao usuarioSessao, string codigo = "Id")
        {
            // Non-administrators see only the rows whose codigo property equals their session Id;
            // administrators get the source unfiltered.
            if (usuarioSessao.Master != TipoUsuario.Administrador)
            {
                return source.Where(ExpressionBuilder.Igual<T>(codigo, usuarioSessao.Id));
            }

            return source;
        }

        public static IQueryable<T> ContainsText<T>(this IQueryable<T> source, Expression<Func<T, string>> selector, string text)
        {
            if (source == null) { throw new ArgumentNullException(); }
            if (string.IsNullOrEmpty(text)) { return source; }
            // The selector must be a plain member access such as x => x.Nome; any other body makes
            // this cast throw.
            var propertyName = ((MemberExpression)selector.Body).Member.Name;

            var parameter = Expression.Parameter(typeof(T), "type");
            var contains = Expression.Call(Expression.Property(parameter, propertyName), typeof(string).GetMethod("Contains", new[] { typeof(string) }), Expression.Constant(text));

            return source.Where(Expression.Lambda<Func<T, bool>>(contains, parameter));
        }

        public static int? checkNull(this string value)
        {
            // Example: "5" gives 5; "0", "-3" or null give null; non-numeric text throws
            // FormatException.
            var i = Convert.ToInt32(value);
            if (i > 0) return i;
            return null;
        }
    }
}
