/*
 * Receives location readings and pages a client's location history. Save hands the mapped reading
 * and bracelet to ISalvadorDeLocalizacao and accepts anonymous callers. List finds the bracelet by
 * IMEI among PulseirasDoCliente(_context) and reads the locations of the idoso it is linked to.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Localizacoes;
using WeltaTra.Domain.Models;
using WeltaTra.WebApi.Dtos;
using IronBug.Mappers;
using IronBug.Pagination;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [Authorize, RoutePrefix("Localizacoes")]
    public class LocalizacaoController : BaseController
    {
        private readonly IWeltaTraContext _context;
        private readonly ISalvadorDeLocalizacao _salvador;

        public LocalizacaoController(IWeltaTraContext context, ISalvadorDeLocalizacao salvador)
        {
            _context = context;
            _salvador = salvador;
        }

        [AllowAnonymous, Route, HttpPost]
        public async Task<IHttpActionResult> Save([FromBody] LocalizacaoDto viewModel)
        {
            var localizacao = viewModel.Map().To<Localizacao>();
            var pulseira = viewModel.Pulseira.Map().To<Pulseira>();

            await _salvador.SalvarAsync(localizacao, pulseira);
            return Ok();
        }

        [Route, HttpGet]
        public IHttpActionResult List([FromUri] FiltroPadrao filter)
        {
            if (filter.CurrentPage < 1)
            {
                return BadRequest("O menor número da página atual deve ser 1");
            }

            if (filter.ItemsPerPage < 0)
            {
                return BadRequest("O tamanho da página deve ser maior que 0");
            }

            // The IMEI is searched only within PulseirasDoCliente(_context); when nothing matches,
            // the request ends with BadRequest.
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => q.Imei == filter.Imei);
            if (pulseira is null)
            {
                return BadRequest("Pulseira não encontrada com o IMEI: " + filter.Imei);
            }

            // Readings are selected by the idoso the bracelet is linked to now, not by the
            // bracelet itself, so the history follows the person.
            var query = _context.Localizacoes.AsNoTracking().Where(q => q.IdIdoso == pulseira.IdIdoso);

            if (filter.DataInicial.HasValue)
            {
                query = query.Where(q => q.Data >= filter.DataInicial);
            }

            if (filter.DataFinal.HasValue)
            {
                // DataFinal is truncated to its date and moved to the next midnight, which is used
                // as an exclusive bound. A DataFinal at any hour of day D therefore includes all
                // of day D.
                var dataFinal = filter.DataFinal.Value.Date.AddDays(1);
                query = query.Where(q => q.Data < dataFinal);
            }

            // Sorting is fixed to Data, newest first, whatever the caller sent.
            filter.Predicate = nameof(Localizacao.Data);
            filter.Reverse = true;

            var result = query.Paginate(filter);
            result.AddSorterField(q => q.Data);

            return Page<LocalizacaoListDto>(result);
        }
    }
}
