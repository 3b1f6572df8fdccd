/*
 * The logged-in user's identity and user type, plus per-entity permission filters. Because the
 * filters are Expression trees, they can be composed into LINQ queries that Entity Framework
 * translates.
 */
using WeltaTra.Domain.Models;
using System;
using System.Linq.Expressions;

namespace WeltaTra.Domain.Interfaces
{
    public interface IUsuarioSessao
    {
        int Id { get; set; }

        string Email { get; set; }

        string Nome { get; set; }
        
        TipoUsuario Master { get; set; }
        
        Expression<Func<Usuario, bool>> VerificaPermissaoUsuario();

        Expression<Func<Cliente, bool>> VerificaPermissaoCliente();

        Expression<Func<Notificacao, bool>> VerificaPermissaoNotificacao();
    }
}
