/*
 * Stores and lists server log entries. Save inserts a posted entry without requiring
 * authentication. All returns every stored entry, but only to a logged-in client whose database
 * record is marked Administrador.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Models;
using IronBug.Mappers;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [Authorize]
    [RoutePrefix("ServerLogs")]
    public class ServerLogController : BaseController
    {
        private readonly IWeltaTraContext _context;

        public ServerLogController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet]        
        [Route("All")]
        public async Task<IHttpActionResult> All()
        {
            var clienteLogado = Cliente();

            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            // The client is read again from the database so that the Master check uses the stored
            // value rather than the logged-in identity.
            var cliente = await _context.Clientes.AsNoTracking().FirstOrDefaultAsync(x => x.Id == clienteLogado.Id);
            if (cliente == null)
            {
                return BadRequest("Não foi encontrado cliente com o ID fornecido");
            }

            if (cliente.Master != TipoUsuario.Administrador)
            {
                return BadRequest("Somente o administrador pode ver os logs do servidor");
            }

            // The Id > 0 condition keeps every row with a positive key; the whole table is loaded
            // in one query without paging.
            var serverLogs = await _context.ServerLogs.AsNoTracking().Where(q => q.Id > 0).ToListAsync();

            var serverLogsDto = serverLogs.Map<List<ServerLog>>().To<IOrderedEnumerable<ServerLogDto>>();

            return Ok(serverLogsDto);
        }

        [AllowAnonymous]
        [HttpPost]
        [Route]
        public async Task<IHttpActionResult> Save([FromBody] ServerLogDto viewModel)
        {
            // The posted DTO is mapped to a new entity and saved immediately; no fields are
            // validated before the insert.
            ServerLog serverLog = viewModel.Map<ServerLogDto>().To<ServerLog>();

            _context.ServerLogs.Add(serverLog);
            await _context.SaveChangesAsync();

            return Ok();
        }
    }
}
