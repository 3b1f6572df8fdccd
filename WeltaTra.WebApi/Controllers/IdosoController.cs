/*
 * Lists and saves the elderly people belonging to the logged-in client, together with the bracelet
 * linked to each. A bracelet is linked through its own IdIdoso field. All reads that link, and
 * Save rewrites it after persisting the idoso, using separate SaveChangesAsync calls.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using IronBug.Mappers;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [Authorize, RoutePrefix("Idosos")]
    public class IdosoController : BaseController
    {
        private readonly IWeltaTraContext _context;

        public IdosoController(IWeltaTraContext context)
        {
            _context = context;
        }

        [Route("All"), HttpGet]
        public IHttpActionResult All()
        {
            var cliente = this.Cliente();
            // These queries stay deferred; idsIdosos is composed into the bracelet query as a
            // subquery instead of being loaded into memory.
            var idososQuery = _context.Idosos.AsNoTracking().Where(q => q.IdCliente == cliente.Id && !q.Excluido);

            var idsIdosos = idososQuery.Select(q => q.Id);
            var pulseirasQuery = _context.Pulseiras.Where(q => q.IdIdoso != null && idsIdosos.Contains(q.IdIdoso.Value));

            var idosos = idososQuery.Map().To<IEnumerable<IdosoDto>>();
            // Each DTO is matched back to its entity by Id and given the first bracelet linked to
            // it; when there is none, an empty Pulseira is mapped instead of leaving the field
            // unset.
            foreach (var viewModel in idosos)
            {
                var idoso = idososQuery.First(q => q.Id == viewModel.Id);
                var pulseira = pulseirasQuery.FirstOrDefault(q => q.IdIdoso == idoso.Id) ?? new Pulseira();
                viewModel.Pulseira = pulseira.Map().To<PulseiraDto>();
            }

            return Ok(idosos);
        }

        [Route, HttpPost]
        public async Task<IHttpActionResult> Save([FromBody] IdosoDto viewModel)
        {
            var clienteLogado = Cliente();
            if (clienteLogado == null)
            {
                return BadRequest("É necessário estar logado");
            }

            var cliente = await _context.Clientes.AsNoTracking().FirstOrDefaultAsync(q => q.Id == clienteLogado.Id);
            if (cliente is null)
            {
                return BadRequest("Não foi encontrado cliente com o ID fornecido");
            }

            var idoso = viewModel.Map().To<Idoso>();
            idoso.IdCliente = cliente.Id;

            // Id 0 is a new idoso stamped with the current Brasília time. Otherwise the existing
            // row must belong to this client, and its bracelet link and start and end dates are
            // kept from the database rather than taken from the body.
            if (viewModel.Id == 0)
            {
                idoso.DataInicial = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);
            }
            else
            {
                var idosoEncontrado = await _context.Idosos.AsNoTracking().FirstOrDefaultAsync(q => q.Id == viewModel.Id && q.IdCliente == cliente.Id);
                if (idosoEncontrado is null)	
                {
                    return BadRequest("Não foi encontrado idoso com o Id fornecido");
                }

                idoso.IdPulseira = idosoEncontrado.IdPulseira;
                idoso.DataInicial = idosoEncontrado.DataInicial;
                idoso.DataFinal = idosoEncontrado.DataFinal;
            }

            // A bracelet is relinked only when the body carries one with a non-blank IMEI;
            // otherwise the existing links are left as they are.
            var atualizarPulseira = viewModel.Pulseira != null && !string.IsNullOrWhiteSpace(viewModel.Pulseira.Imei);
            if (atualizarPulseira)
            {
                idoso.Pulseiras.Clear();
                idoso.IdPulseira = null;
            }

            _context.Idosos.AddOrUpdate(idoso);
            await _context.SaveChangesAsync();

            var mensagem = viewModel.Id == default ? "Idoso criado com sucesso" : "Idoso atualizado com sucesso";
            if (atualizarPulseira)
            {
                // This runs after the idoso is saved, so it has its Id even when new. Every
                // bracelet pointing at it is unlinked and saved before the bracelet with the given
                // IMEI is linked.
                var pulseirasAntigas = await _context.Pulseiras.Where(q => q.IdIdoso == idoso.Id).ToListAsync();
                foreach (var pulseira in pulseirasAntigas)
                {
                    pulseira.IdIdoso = null;
                }

                await _context.SaveChangesAsync();

                var pulseiraEncontrada = await _context.Pulseiras.FirstOrDefaultAsync(q => q.Imei == viewModel.Pulseira.Imei);
                // An unknown IMEI still reports success, but the idoso is left with no bracelet.
                if (pulseiraEncontrada is null)
                {
                    return Ok(mensagem);
                }

                pulseiraEncontrada.IdIdoso = idoso.Id;
                await _context.SaveChangesAsync();
            }

            return Ok(mensagem);
        }
    }
}
