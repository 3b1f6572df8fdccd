/*
 * Stores cell-tower (LBS) location reports and lists them per bracelet. Save accepts posts without
 * authentication, maps the DTO and its nested bracelet to entities, and passes both to the
 * injected ISalvadorDeLocalizacaoLBS. List finds the bracelet by IMEI among the logged-in client's
 * bracelets and pages that person's locations by Data.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Localizacoes;
using WeltaTra.Domain.Models;
using WeltaTra.WebApi.Dtos;
using IronBug.Helpers;
using IronBug.Mappers;
using IronBug.Pagination;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [Authorize]
    [RoutePrefix("LocalizacoesLbs")]
    public class LocalizacaoLBSController : BaseController
    {
        private readonly IWeltaTraContext _context;
        private readonly ISalvadorDeLocalizacaoLBS _salvador;

        public LocalizacaoLBSController(IWeltaTraContext context, ISalvadorDeLocalizacaoLBS salvador)
        {
            _context = context;
            _salvador = salvador;
        }

        [AllowAnonymous]
        [HttpPost]
        [Route]
        public async Task<IHttpActionResult> Save([FromBody] LocalizacaoLBSDto viewModel)
        {
            // The location and its bracelet are mapped separately, because the saver takes them as
            // two arguments.
            LocalizacaoLBS localizacaoLBS = AutoMapperHelper.Map<LocalizacaoLBSDto>(viewModel).To<LocalizacaoLBS>();
            var pulseira = AutoMapperHelper.Map<PulseiraDto>(viewModel.Pulseira).To<Pulseira>();
            await _salvador.SalvarAsync(localizacaoLBS, pulseira);

            return Ok();
        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri] FiltroPadrao filter)
        {
            if (filter.CurrentPage < 1)
                return BadRequest("O menor número da página atual deve ser 1");

            if (filter.ItemsPerPage < 0)
                return BadRequest("O tamanho da página deve ser maior que 0");

            // Get pulseira by imei
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => q.Imei == filter.Imei);
            // The lookup does not check Excluido, so the IMEI of a deleted bracelet still finds
            // it.
            if (pulseira == null)
                return BadRequest("Pulseira não encontrada com o IMEI: " + filter.Imei);

            // Locations are selected by the bracelet's person (IdIdoso), so they include every
            // location recorded for that person, whichever bracelet sent them.
            var query = _context.LocalizacoesLBS.AsNoTracking().Where(q => q.IdIdoso == pulseira.IdIdoso);

            if (filter.DataInicial.HasValue)
                query = query.Where(q => q.Data >= filter.DataInicial);            

            if (filter.DataFinal.HasValue)
            {
                // Turns the end date into an exclusive bound at the next midnight. For example,
                // DataFinal at 14:00 on day D becomes D+1 00:00, so all of day D is included.
                var dataFinal = filter.DataFinal.Value.Date.AddDays(1);
                query = query.Where(q => q.Data < dataFinal);
            }

            filter.Predicate = "Data";
            filter.Reverse = true;
            PagedQuery<LocalizacaoLBS> pagedQuery = query.Paginate(filter);
            pagedQuery.AddSorterField(q => q.Data);

            return Page<LocalizacaoLBSListDto>(pagedQuery);
        }
    }
}
