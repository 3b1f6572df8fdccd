/*
 * Reads and stores per-elderly configuration records for the logged-in client. Get resolves a
 * configuration through a chain of fallbacks. Save first checks that the elderly person belongs to
 * the caller and then inserts or replaces that person's record.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Models;
using IronBug.Mappers;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [RoutePrefix("Configuracoes")]
    public class ConfiguracaoController : BaseController
    {
        private readonly IWeltaTraContext _context;

        public ConfiguracaoController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet, Route("{idIdoso}")]
        public async Task<IHttpActionResult> Get(int idIdoso)
        {
            // Lookup order: the record for this idIdoso, else the shared record whose IdIdoso is
            // null, else a new Configuracao with default values, so Get does not answer not-found.
            var configuracao = await _context.Configuracoes.AsNoTracking().FirstOrDefaultAsync(q => q.IdIdoso == idIdoso);
            configuracao = configuracao ?? await _context.Configuracoes.AsNoTracking().FirstOrDefaultAsync(q => q.IdIdoso == null);
            configuracao = configuracao ?? new Configuracao();

            return Map<ConfiguracaoDto>(configuracao);
        }

        [HttpPost, Route]
        public async Task<IHttpActionResult> Save([FromBody] ConfiguracaoDto viewModel)
        {
            if (viewModel.IdIdoso is null)
            {
                return BadRequest("É necessário informar o IdIdoso");
            }

            var clienteLogado = Cliente();
            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            if (!await _context.Idosos.AnyAsync(q => q.Id == viewModel.IdIdoso && q.IdCliente == clienteLogado.Id))
            {
                return BadRequest("Não foi encontrado idoso com o Id fornecido");
            }

            var configuracaoAtualmente = await _context.Configuracoes.AsNoTracking().FirstOrDefaultAsync(q => q.IdIdoso == viewModel.IdIdoso);
            // Copying the existing Id makes AddOrUpdate replace that row, while Id 0 makes it
            // insert. Any Id sent by the client is therefore ignored, and a second save for the
            // same idoso updates rather than adds.
            if (configuracaoAtualmente != null)
            {
                viewModel.Id = configuracaoAtualmente.Id;
            }
            else
            {
                viewModel.Id = 0;
            }

            var configuracao = viewModel.Map().To<Configuracao>();

            _context.Configuracoes.AddOrUpdate(configuracao);
            await _context.SaveChangesAsync();

            return Ok("Configuração salva com sucesso!");
        }
    }
}
