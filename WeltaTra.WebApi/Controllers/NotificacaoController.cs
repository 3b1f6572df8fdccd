/*
 * Lists the notifications of the logged-in client's idosos as a paged result. The request filter
 * is checked first, then the client comes from Cliente() in the base controller. The notification
 * query is narrowed to that client's idosos and an optional date range, and paging sorts it by
 * Data.
 */
using System;
using System.Data.Entity;
using System.Linq;
using AutoMapper.QueryableExtensions;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.WebApi.Dtos;
using IronBug.Pagination;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [RoutePrefix("Notificacoes")]
    public class NotificacaoController : BaseController
    {
        private readonly IWeltaTraContext _context;
       
        public NotificacaoController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet, Route]
        public IHttpActionResult List([FromUri] FiltroPadrao filter)
        {
            // Page numbers start at 1, and negative page sizes are rejected.
            if (filter.CurrentPage < 1)
                return BadRequest("O menor número da página atual deve ser 1");

            if (filter.ItemsPerPage < 0)
                return BadRequest("O tamanho da página deve ser maior que 0");

            var clienteLogado = Cliente();

            if (clienteLogado == null)
                return BadRequest("É necessário estar logado");

            var idosos = _context.Idosos.AsNoTracking().Where(q => q.IdCliente == clienteLogado.Id);

            // This stays a query rather than a list, so the Contains below becomes a subquery in
            // the generated SQL instead of loading the ids into memory.
            var idsIdosos = idosos.Select(q => q.Id);

            var query = _context.Notificacoes.AsNoTracking().Where(q => idsIdosos.Contains(q.IdIdoso));

            if (filter.DataInicial.HasValue)
                query = query.Where(q => q.Data >= filter.DataInicial);

            if (filter.DataFinal.HasValue)
            {
                // The end date covers its whole day. Any time on day D becomes midnight at the
                // start of day D+1, and the strict < then keeps every notification of day D.
                var dataFinal = filter.DataFinal.Value.Date.AddDays(1);
                query = query.Where(q => q.Data < dataFinal);
            }

            // This overwrites any Predicate the client sent, before Paginate reads the filter.
            filter.Predicate = "Data";
            var paginationQuery = query.Paginate(filter);
            
            paginationQuery.AddSorterField(q => q.Data);

            return this.Page<NotificacaoDto>(paginationQuery, false);
        }
    }
}
