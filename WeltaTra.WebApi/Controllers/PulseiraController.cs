/*
 * Registers smartwatch bracelets by IMEI, updates their battery and GSM signal readings, and
 * forwards commands to a TCP server whose address and port come from app settings. Each command
 * action first checks that a non-deleted bracelet with the IMEI exists in the query from
 * PulseirasDoCliente. It then formats a text of the form #COMMAND,IMEI:...# and sends it through
 * EnviarMensagemAoServidor, which opens one connection per message.
 */
using System;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using WeltaTra.WebApi.Models;
using IronBug.Helpers;
using IronBug.Mappers;
using System.Web.Http;

namespace WeltaTra.WebApi.Controllers
{
    [Authorize, RoutePrefix("Pulseiras")]
    public class PulseiraController : BaseController
    {
        private readonly IWeltaTraContext _context;
        /// <summary>
        /// Instance field initializers run each time a controller is constructed, so both settings
        /// are read again on every construction. For the port, 0 is passed to IntHelper.ToInt as
        /// the fallback value.
        /// </summary>
        private readonly string _ipServidor = ConfigurationManager.AppSettings["IpServidor"];
        private readonly int _portaServidor = IntHelper.ToInt(ConfigurationManager.AppSettings["PortaServidor"], 0);

        public PulseiraController(IWeltaTraContext context)
        {
            _context = context;
        }

        [AllowAnonymous, HttpPost, Route]
        public async Task<IHttpActionResult> Save([FromBody] PulseiraDto viewModel)
        {
            // Mapped up front, but only stored if no bracelet with this IMEI exists yet.
            var pulseira = viewModel.Map<PulseiraDto>().To<Pulseira>();

            // Registration happens once per IMEI. An existing non-deleted record is returned
            // unchanged, so a device that registers again does not add a second row.
            var pulseiraDoBanco = await _context.Pulseiras.AsNoTracking().FirstOrDefaultAsync(q => !q.Excluido && (q.Imei == viewModel.Imei));

            if (pulseiraDoBanco != null)
                return this.Map<PulseiraDto>(pulseiraDoBanco);

            pulseira.DataDeAtualizacao = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);
            _context.Pulseiras.Add(pulseira);
            await _context.SaveChangesAsync();

            // Mapped after SaveChangesAsync, so any values the save fills in on the entity are
            // part of the result.
            return this.Map<PulseiraDto>(pulseira);
        }

        [AllowAnonymous, HttpPut, Route]
        public async Task<IHttpActionResult> Update([FromBody] PulseiraDto viewModel)
        {
            // This query is tracked (no AsNoTracking), so the changes made below to the returned
            // entity are written by SaveChangesAsync.
            var pulseiraDoBanco = await _context.Pulseiras.FirstOrDefaultAsync(q => !q.Excluido && (q.Imei == viewModel.Imei));

            // An unknown IMEI still gets Ok, so the caller cannot tell a skipped update from an
            // applied one.
            if (pulseiraDoBanco == null)
                return Ok();
            
            pulseiraDoBanco.DataDeAtualizacao = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);
            // Only battery, GSM signal and update time come from this request; the other DTO
            // fields are not copied.
            pulseiraDoBanco.Bateria = viewModel.Bateria;
            pulseiraDoBanco.SinalGsm = viewModel.SinalGsm;
            _context.Pulseiras.AddOrUpdate(pulseiraDoBanco);

            await _context.SaveChangesAsync();

            return Ok();
        }

        [HttpGet, Route("~/Pulseiras/SolicitarLocalizacaoAtual/{imei}")]
        public IHttpActionResult SolicitarLocalizacaoAtual(string imei)
        {
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => !q.Excluido && (q.Imei == imei));

            if (pulseira == null)
                return BadRequest($"Pulseira não encontrada com o IMEI: {imei}");


            string mensagem = $"#LOCALIZACAO_ATUAL,IMEI:{imei}#";

            EnviarMensagemAoServidor(mensagem);

            // Ok only means the text was written to the server connection; nothing is read back
            // from the device.
            return Ok("Mensagem enviada ao smartwatch");
        }

        [HttpPost, Route("~/Pulseiras/DefinirModoDeTrabalho")]
        public IHttpActionResult DefinirModoDeTrabalho([FromBody] ModoDeTrabalhoViewModel viewModel)
        {
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => !q.Excluido && (q.Imei == viewModel.Imei));

            if (pulseira == null)
                return BadRequest($"Pulseira não encontrada com o IMEI: {viewModel.Imei}");


            // The enum is sent as its numeric value: a mode whose underlying value is 2 goes out
            // as MODO:2.
            string mensagem = $"#MODO_DE_TRABALHO,IMEI:{viewModel.Imei},MODO:{(int)viewModel.ModoDeTrabalho}#";

            EnviarMensagemAoServidor(mensagem);

            return Ok("Mensagem enviada ao smartwatch");
        }

        [HttpPost, Route("~/Pulseiras/DefinirIntervaloDeLeitura")]
        public IHttpActionResult DefinirIntervaloDeLeitura([FromBody] IntervaloDeLeituraViewModel viewModel)
        {
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => !q.Excluido && (q.Imei == viewModel.Imei));

            if (pulseira == null)
                return BadRequest($"Pulseira não encontrada com o IMEI: {viewModel.Imei}");


            string mensagem = $"#INTERVALO_DE_LEITURA,IMEI:{viewModel.Imei},INTERVALO:{viewModel.Tempo}#";

            EnviarMensagemAoServidor(mensagem);

            return Ok("Mensagem enviada ao smartwatch");
        }

        [HttpPost, Route("~/Pulseiras/DefinirConfiguracao")]
        public IHttpActionResult DefinirConfiguracao([FromBody] ConfiguracaoDaPulseiraViewModel viewModel)
        {
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => !q.Excluido && (q.Imei == viewModel.Imei));

            if (pulseira == null)
                return BadRequest($"Pulseira não encontrada com o IMEI: {viewModel.Imei}");

            // The two messages go out on two separate connections, interval first. If the first
            // send throws, the mode message is never sent.
            string mensagem = $"#INTERVALO_DE_LEITURA,IMEI:{viewModel.Imei},INTERVALO:{viewModel.Tempo}#";

            EnviarMensagemAoServidor(mensagem);

            mensagem = $"#MODO_DE_TRABALHO,IMEI:{viewModel.Imei},MODO:{(int)viewModel.ModoDeTrabalho}#";

            EnviarMensagemAoServidor(mensagem);

            return Ok("Mensagem enviada ao smartwatch");
        }

        [HttpPost, Route("~/Pulseiras/Resetar/{imei}")]
        public IHttpActionResult Resetar(string imei)
        {
            var pulseira = PulseirasDoCliente(_context).FirstOrDefault(q => !q.Excluido && (q.Imei == imei));

            if (pulseira == null)
                return BadRequest($"Pulseira não encontrada com o IMEI: {imei}");

            string mensagem = $"#RESETAR,IMEI:{imei}#";

            EnviarMensagemAoServidor(mensagem);

            return Ok("Mensagem enviada ao smartwatch");
        }

        private void EnviarMensagemAoServidor(string mensagem)
        {
            // A new connection is opened for each message and closed when the using block disposes
            // the client. A failed connect or write throws out of the calling action, so that
            // action returns no Ok.
            using (var client = new TcpClient())
            {
                client.Connect(_ipServidor, _portaServidor);
                NetworkStream stream = client.GetStream();
                // With ASCII encoding, any character outside ASCII in the text, such as one in an
                // IMEI taken from the URL, is sent as '?'.
                byte[] msg = Encoding.ASCII.GetBytes(mensagem);
                stream.Write(msg, 0, msg.Length);
                // No reply is read; the method returns once the bytes are written and flushed.
                stream.Flush();
            }
        }
    }
}
