/*
 * Base of the API controllers: it rebuilds the logged-in client from AutenticacaoBasica's claims,
 * limits watch queries to that client, and returns 200 with AutoMapper results or a page with an
 * optional total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Web.Http;
using IronBug.Mappers;
using IronBug.Pagination;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Models;
using WeltaTra.WebApi.Components;

namespace WeltaTra.WebApi.Controllers
{
    public abstract class BaseController : ApiController
    {
        protected Cliente Cliente()
        {
            // Only Id, Email and Nome are filled, with no database read; anonymous requests get
            // null.
            var identidade = User?.Identity as ClaimsIdentity;
            var id = identidade?.FindFirst(CustomClaimType.Id);
            if (id == null)
            {
                return null;
            }

            return new Cliente
            {
                Id = int.Parse(id.Value),
                Email = identidade.FindFirst(CustomClaimType.Email)?.Value,
                Nome = identidade.FindFirst(CustomClaimType.Nome)?.Value
            };
        }

        // The watches of the logged-in client's elderly: the only ones a client may command or read.
        protected IQueryable<Pulseira> PulseirasDoCliente(IWeltaTraContext context)
        {
            // Needs an authenticated request: otherwise Cliente() is null and reading Id throws.
            var idCliente = Cliente().Id;
            // Returned unrun, so callers' extra filters join the same SQL query.
            return context.Pulseiras.AsNoTracking().Where(q => q.Idoso.IdCliente == idCliente);
        }

        protected IHttpActionResult Map<TDto>(object objeto)
        {
            return Ok(objeto.Map().To<TDto>());
        }

        protected IHttpActionResult Page<TDto>(IPagedQuery pagedQuery, bool contarTotal = true)
        {
            // contarTotal false skips the Count query and sends Total as null.
            return Ok(new ResponseDto<TDto>
            {
                Result = pagedQuery.GetPage().Map().To<IEnumerable<TDto>>(),
                Total = contarTotal ? pagedQuery.Count() : (int?)null
            });
        }
    }
}
