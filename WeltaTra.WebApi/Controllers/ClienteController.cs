/*
 * Exposes the logged-in client's own record over HTTP: reading it, creating or editing it,
 * updating only its push device id, and sending a test notification. Every action except creation
 * starts from this.Cliente(), the identity supplied by the base controller. Each of those actions
 * then reloads the stored row by that Id rather than trusting an Id sent in the body. Writes go
 * through AddOrUpdate followed by SaveChangesAsync, except UpdatePlayerId, which edits a tracked
 * entity directly. The notification manager is used only by TestarNotificacao.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Models;
using IronBug.Helpers;
using IronBug.Mappers;
using IronBug.Security;
using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using WeltaTra.Domain.Mensageria;

namespace WeltaTra.WebApi.Controllers
{
    [RoutePrefix("Clientes")]
    public class ClienteController : BaseController
    {
        private readonly IWeltaTraContext _context;
        private readonly IGerenciadorOneSignal _gerenciadorOneSignal;

        public ClienteController(IWeltaTraContext context, IGerenciadorOneSignal gerenciadorOneSignal)
        {
            _context = context;
            _gerenciadorOneSignal = gerenciadorOneSignal;
        }

        [Route, HttpGet]
        public async Task<IHttpActionResult> Get()
        {
            var clienteLogado = this.Cliente();
            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            var cliente = await _context.Clientes.AsNoTracking().FirstOrDefaultAsync(x => x.Id == clienteLogado.Id);
            if (cliente is null)
            {
                return BadRequest("Não foi encontrado cliente com o ID fornecido");
            }

            // Only these five fields are projected into the response, so the stored password and
            // the other columns are not returned.
            var clienteResponse = new
            {
                cliente.Id,
                cliente.Nome,
                cliente.Email,
                cliente.DataDeNascimento,
                cliente.PlayerId
            };

            return Ok(clienteResponse);
        }

        [AllowAnonymous, Route, HttpPost]
        public async Task<IHttpActionResult> Save([FromBody] ClienteCreateDto viewModel)
        {
            // Id 0 means a new registration and is allowed anonymously; a nonzero Id must equal
            // the logged-in client's Id, so an anonymous caller, for whom Cliente() is null, can
            // only create.
            if (viewModel.Id != 0 && viewModel.Id != this.Cliente()?.Id)
            {
                return BadRequest("Só é possível alterar o próprio cadastro");
            }

            // The e-mail must be unused among non-deleted Usuarios; the q.Id != viewModel.Id term
            // lets a client keep its own e-mail when saving its record again.
            var emailDisponivel = !_context.Usuarios.AsNoTracking().Where(q => !q.Excluido).Any(q => q.Email == viewModel.Email && q.Id != viewModel.Id);
            if (!emailDisponivel)
            {
                return BadRequest("O e-mail informado não está disponível");
            }

            var cliente = viewModel.Map().To<Cliente>();
            // The password from the body is encrypted before AddOrUpdate, so the value written to
            // the database is the encrypted form.
            cliente.Senha = PasswordHelper.Encrypt(cliente.Senha);

            _context.Clientes.AddOrUpdate(cliente);
            await _context.SaveChangesAsync();

            return Ok("Salvo com sucesso!");
        }

        [Route, HttpPut]
        public async Task<IHttpActionResult> Update([FromBody] ClienteDto viewModel)
        {
            var clienteLogado = this.Cliente();
            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            var cliente = viewModel.Map().To<Cliente>();
            var clienteEncontrado = await _context.Clientes.AsNoTracking().FirstOrDefaultAsync(q => q.Id == clienteLogado.Id);
            if (clienteEncontrado is null)
            {
                return BadRequest("Não foi encontrado cliente com o ID fornecido");
            }

            // These fields are taken from the stored row, not the body, so this endpoint cannot
            // change identity, password, device id, e-mail, role or company; every other mapped
            // field overwrites the record.
            cliente.Id = clienteEncontrado.Id;
            cliente.Senha = clienteEncontrado.Senha;
            cliente.PlayerId = clienteEncontrado.PlayerId;
            cliente.Email = clienteEncontrado.Email;
            cliente.Master = clienteEncontrado.Master;
            cliente.Empresa_Id = clienteEncontrado.Empresa_Id;

            _context.Clientes.AddOrUpdate(cliente);
            await _context.SaveChangesAsync();

            return Ok("Cliente atualizado com sucesso");
        }

        [Route("UpdatePlayerId"), HttpPut]
        public async Task<IHttpActionResult> UpdatePlayerId([FromBody] ClienteOneSignal clienteOneSignal)
        {
            var clienteLogado = this.Cliente();
            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            // This read keeps change tracking, unlike the other reads, so setting PlayerId below
            // is detected and written by SaveChangesAsync without AddOrUpdate.
            var clienteEncontrado = await _context.Clientes.FirstOrDefaultAsync(q => q.Id == clienteLogado.Id);
            if (clienteEncontrado is null)
            {
                return BadRequest("Não foi encontrado cliente com o ID fornecido");
            }

            clienteEncontrado.PlayerId = clienteOneSignal.PlayerId;

            await _context.SaveChangesAsync();

            return Ok("Cliente atualizado com sucesso");
        }

        [Route("TestarNotificacao"), HttpPost]
        public IHttpActionResult TestarNotificacao([FromBody] OneSignalDto viewModel)
        {
            var clienteLogado = this.Cliente();
            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            var cliente = _context.Clientes.AsNoTracking().FirstOrDefault(q => q.Id == clienteLogado.Id);
            // Administrators pass straight through; anyone else must send a non-empty PlayerId
            // equal to the one stored for them, so a non-administrator with no stored PlayerId is
            // refused.
            if (cliente?.Master != TipoUsuario.Administrador && (string.IsNullOrWhiteSpace(viewModel.PlayerId) || viewModel.PlayerId != cliente?.PlayerId))
            {
                return BadRequest("Só é possível testar a notificação no próprio aparelho");
            }

            // A blank PlayerId can only get this far for an administrator, and it is passed to
            // Testar as null.
            if (string.IsNullOrWhiteSpace(viewModel.PlayerId))
            {
                _gerenciadorOneSignal.Testar(viewModel.Mensagem, null);
            }
            else
            {
                _gerenciadorOneSignal.Testar(viewModel.Mensagem, viewModel.PlayerId);
            }

            return Ok("Mensagem enviada");
        }
    }
}
