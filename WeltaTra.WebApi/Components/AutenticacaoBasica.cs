/*
 * Checks Basic credentials against active Usuario rows and, on a match, sets the request's
 * principal with id, e-mail and name claims that BaseController reads. Requests without a Basic
 * header pass on unauthenticated; bad Base64 or unknown credentials end with 401 before any
 * controller runs.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Hosting;
using IronBug.Security;
using WeltaTra.Domain.Context;

namespace WeltaTra.WebApi.Components
{
    public class AutenticacaoBasica : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var autorizacao = request.Headers.Authorization;
            if (autorizacao?.Scheme == "Basic")
            {
                string[] credenciais;
                try
                {
                    // Splitting with a limit of 2 keeps colons in the password: "user:a:b" gives
                    // "user" and "a:b"; with no colon the one part serves as both.
                    credenciais = Encoding.UTF8.GetString(Convert.FromBase64String(autorizacao.Parameter ?? "")).Split(new[] { ':' }, 2);
                }
                catch (FormatException)
                {
                    return request.CreateResponse(HttpStatusCode.Unauthorized);
                }

                // The stored Senha is compared in its PasswordHelper.Encrypt form.
                var senha = PasswordHelper.Encrypt(credenciais.Last());
                // Taken from the request's dependency scope, so it is the scoped context the
                // controller will also get.
                var context = (IWeltaTraContext)request.GetDependencyScope().GetService(typeof(IWeltaTraContext));
                var email = credenciais[0];
                var usuario = await context.Usuarios.AsNoTracking().FirstOrDefaultAsync(q => !q.Excluido && q.Email == email && q.Senha == senha);
                if (usuario == null)
                {
                    return request.CreateResponse(HttpStatusCode.Unauthorized);
                }

                var identidade = new ClaimsIdentity(new[]
                {
                    new Claim(CustomClaimType.Id, usuario.Id.ToString()),
                    new Claim(CustomClaimType.Email, usuario.Email),
                    new Claim(CustomClaimType.Nome, usuario.Nome ?? "")
                }, "Basic");
                request.GetRequestContext().Principal = new ClaimsPrincipal(identidade);
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
