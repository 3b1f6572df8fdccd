/*
 * Forwards a text command to a configured TCP server on behalf of the logged-in client and lets
 * callers poll for what that server sends back. EnviarComando checks that the IMEI in the command
 * belongs to one of the client's active bracelets, opens a SimpleTcpClient and sends the command.
 * It returns the connection's ipPort, and the caller then passes that key to GetLog. The three
 * event handlers store connect, data and disconnect events in the shared LogEnviarComando store
 * under that key, and GetLog reads from the same store.
 */
using WeltaTra.Domain.Comandos;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Helpers;
using WeltaTra.WebApi.Models;
using IronBug.Helpers;
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web.Http;
using SuperSimpleTcp;

namespace WeltaTra.WebApi.Controllers
{
    [Authorize]
    [RoutePrefix("Comandos")]
    public class ComandoController : BaseController
    {
        private readonly IWeltaTraContext _context;
        private readonly string _ipServidor = ConfigurationManager.AppSettings["IpServidor"];
        /// <summary>
        /// Read from the "PortaServidor2" setting; 0 is the fallback value passed in when the
        /// setting cannot be converted.
        /// </summary>
        private readonly int _portaServidor = IntHelper.ToInt(ConfigurationManager.AppSettings["PortaServidor2"], 0);

        public ComandoController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpPost]
        [Route("~/Comandos/EnviarComando")]
        public IHttpActionResult EnviarComando([FromBody] EnviarComandoDto dto)
        {
            // The IMEI is the second comma-separated field of the command, e.g. "X,123456,Y" gives
            // "123456". A null command becomes "", and a command with no comma yields null.
            var imei = (dto.Comando ?? "").Split(',').ElementAtOrDefault(1);
            if (!PulseirasDoCliente(_context).Any(q => !q.Excluido && q.Imei == imei))
            {
                return BadRequest($"Pulseira não encontrada com o IMEI: {imei}");
            }

            SimpleTcpClient client = null;
            try
            {
                client = new SimpleTcpClient($"{_ipServidor}:{_portaServidor}");
                // Handlers are attached before Connect so that the connected event is also written
                // to the log.
                client.Events.Connected += Events_Connected;
                client.Events.DataReceived += Events_DataReceived;
                client.Events.Disconnected += Events_Disconnected;

                client.Connect();

                if (client.IsConnected && string.IsNullOrEmpty(dto.Comando) == false)
                {
                    // The reply is not awaited here; it arrives later through Events_DataReceived,
                    // and the caller collects it via GetLog using the returned ipPort.
                    client.Send(dto.Comando.GetBytes());

                    return Ok(new
                    {
                        Status = "Sucesso",
                        ipPort = client.ServerIpPort,
                        Message = "Conexão estabelecida com sucesso"
                    });
                }
                else
                {                  
                    // Thrown only to reach the catch below, so that a failed connection and an
                    // empty command produce the same error response.
                    throw new Exception("Erro ao conectar ao servidor");
                }
            }
            catch(Exception ex)
            {
                if (client != null && client.IsConnected)
                {
                    client.Disconnect();
                }

                // Failures are still returned as HTTP 200, with Status "Erro" and the exception
                // message.
                return Ok(new
                {
                    Status = "Erro",
                    Message = "Erro ao conectar ao servidor TCP: " + ex.Message
                });
            }
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("~/Comandos/GetLog")]
        public IHttpActionResult GetLog([FromBody] EnviarComandoDto dto)
        {
            // A null entry is reported as MSG_FIM_LOG, so pollers treat a missing key the same as
            // a finished conversation.
            var log = LogEnviarComando.Get(dto.IpPort);

            if (log == null)
                return Ok(new
                {
                    Message = ComandoEnvioMensagem.MSG_FIM_LOG
                });

            // Once the disconnect message has been logged, the entry is removed after this read,
            // and later polls for the same ipPort get MSG_FIM_LOG.
            if (log.Message.Contains(ComandoEnvioMensagem.MSG_SERVIDOR_DESCONECTADO))
                LogEnviarComando.Remove(dto.IpPort);

            return Ok(log);
        }

        private void Events_Disconnected(object sender, ConnectionEventArgs e)
        {
            LogEnviarComando.Append(e.IpPort, new EnviarComandoDto()
            {
                IpPort = e.IpPort,
                Message = ComandoEnvioMensagem.MSG_SERVIDOR_DESCONECTADO
            });
        }

        private void Events_Connected(object sender, ConnectionEventArgs e)
        {
            LogEnviarComando.Append(e.IpPort, new EnviarComandoDto()
            {
                IpPort = e.IpPort,
                Message = ComandoEnvioMensagem.MSG_SERVIDOR_CONECTADO
            });
        }

        private void Events_DataReceived(object sender, DataReceivedEventArgs e)
        {
            var data = new EnviarComandoDto()
            {
                IpPort = e.IpPort,
                Message = Encoding.UTF8.GetString(e.Data.Array, 0, e.Data.Count)
            };
            LogEnviarComando.Append(e.IpPort, data);

            // Disconnecting here after the smartwatch return message or any text containing "Erro"
            // makes Events_Disconnected append the disconnect message that GetLog uses to end the
            // log.
            if (data.Message.Contains(ComandoEnvioMensagem.MSG_RETORNO_SMARTWATCH) ||
                data.Message.IndexOf("Erro") > -1)
                ((SimpleTcpClient)sender).Disconnect();
        }
    }
}
