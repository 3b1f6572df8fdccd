/*
 * Covers wristband registration and the routes that forward commands to the device gateway. The
 * tests check the exact text the gateway received through Recebido(Gateway, ...). They also check
 * ownership: a client can act only on a wristband linked to one of its own elderly people, another
 * client gets a not-found error and an anonymous caller gets 401. The last test follows a
 * forwarded command through Comandos/GetLog, polling with EsperarLog until the disconnect message
 * shows up.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using WeltaTra.Domain.Comandos;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class PulseiraTests
    {
        [Fact]
        public async Task CadastroDevolveAExistenteEAtualizacaoGravaBateriaESinal()
        {
            // A fresh IMEI keeps this wristband apart from every other test.
            var imei = Unico();

            var nova = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei, Bateria = 90 })).Corpo;
            // PUT is the call that changes battery and GSM signal on an existing wristband.
            await Enviar(HttpMethod.Put, "Pulseiras", new { Imei = imei, Bateria = 40, SinalGsm = 3 });
            // A second POST with the same IMEI returns the existing record without applying its
            // values. Bateria stays 40, not 1, and the Id matches the first POST.
            var existente = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei, Bateria = 1 })).Corpo;

            Assert.Equal((int)nova["Id"], (int)existente["Id"]);
            Assert.Equal(40, (int)existente["Bateria"]);
            Assert.Equal(3, (int)existente["SinalGsm"]);
        }

        [Fact]
        public async Task ComandosChegamAoGatewayComImeiEValoresSoDaPulseiraDoCliente()
        {
            var login = await NovoCliente();
            var (imei, _) = await NovoIdosoComPulseira(login);
            var outro = await NovoCliente();

            await Enviar(HttpMethod.Get, $"Pulseiras/SolicitarLocalizacaoAtual/{imei}", login: login);
            // The mode name EconomiaDeEnergia is expected to reach the gateway as MODO:2.
            await Enviar(HttpMethod.Post, "Pulseiras/DefinirModoDeTrabalho", new { Imei = imei, ModoDeTrabalho = "EconomiaDeEnergia" }, login);
            await Enviar(HttpMethod.Post, "Pulseiras/DefinirIntervaloDeLeitura", new { Imei = imei, Tempo = 30 }, login);
            // One configuration call is expected to send two gateway messages: an interval of 5
            // and a mode of 3.
            await Enviar(HttpMethod.Post, "Pulseiras/DefinirConfiguracao", new { Imei = imei, Tempo = 5, ModoDeTrabalho = 3 }, login);
            await Enviar(HttpMethod.Post, $"Pulseiras/Resetar/{imei}", login: login);
            // An IMEI that exists nowhere gives 400 with a message that repeats the IMEI.
            var desconhecido = await Enviar(HttpMethod.Post, "Pulseiras/Resetar/000", login: login);
            // Every command route called by another client must return the same not-found message
            // as an unknown IMEI.
            var deOutro = new[]
            {
                await Enviar(HttpMethod.Get, $"Pulseiras/SolicitarLocalizacaoAtual/{imei}", login: outro),
                await Enviar(HttpMethod.Post, "Pulseiras/DefinirModoDeTrabalho", new { Imei = imei }, outro),
                await Enviar(HttpMethod.Post, "Pulseiras/DefinirIntervaloDeLeitura", new { Imei = imei }, outro),
                await Enviar(HttpMethod.Post, "Pulseiras/DefinirConfiguracao", new { Imei = imei }, outro),
                await Enviar(HttpMethod.Post, $"Pulseiras/Resetar/{imei}", login: outro)
            };
            // The anonymous check covers only these two routes, each expected to return 401.
            var anonimos = new[]
            {
                await Enviar(HttpMethod.Post, "Pulseiras/DefinirConfiguracao", new { Imei = imei }),
                await Enviar(HttpMethod.Post, $"Pulseiras/Resetar/{imei}")
            };

            Assert.NotNull(Recebido(Gateway, $"#LOCALIZACAO_ATUAL,IMEI:{imei}#"));
            Assert.NotNull(Recebido(Gateway, $"#MODO_DE_TRABALHO,IMEI:{imei},MODO:2#"));
            Assert.NotNull(Recebido(Gateway, $"#INTERVALO_DE_LEITURA,IMEI:{imei},INTERVALO:30#"));
            Assert.NotNull(Recebido(Gateway, $"#INTERVALO_DE_LEITURA,IMEI:{imei},INTERVALO:5#"));
            Assert.NotNull(Recebido(Gateway, $"#MODO_DE_TRABALHO,IMEI:{imei},MODO:3#"));
            Assert.NotNull(Recebido(Gateway, $"#RESETAR,IMEI:{imei}#"));
            Assert.Equal(HttpStatusCode.BadRequest, desconhecido.Status);
            Assert.Equal("Pulseira não encontrada com o IMEI: 000", (string)desconhecido.Corpo["Message"]);
            Assert.All(deOutro, q => Assert.Equal($"Pulseira não encontrada com o IMEI: {imei}", (string)q.Corpo["Message"]));
            Assert.All(anonimos, q => Assert.Equal(HttpStatusCode.Unauthorized, q.Status));
        }

        [Fact]
        public async Task ComandoRepassadoDeixaLogAteOFimSoParaAPulseiraDoCliente()
        {
            var login = await NovoCliente();
            var (imei, _) = await NovoIdosoComPulseira(login);
            // The command is sent as raw text with the IMEI embedded. The gateway must receive it
            // unchanged.
            var comando = "IWBP33," + imei + ",080835,1#";

            // The anonymous call gets 401, but another client gets 400. Ownership is rejected as a
            // bad request, not as unauthorized.
            var anonimo = await Enviar(HttpMethod.Post, "Comandos/EnviarComando", new { Comando = comando });
            var deOutro = await Enviar(HttpMethod.Post, "Comandos/EnviarComando", new { Comando = comando }, await NovoCliente());
            var envio = (await Enviar(HttpMethod.Post, "Comandos/EnviarComando", new { Comando = comando }, login)).Corpo;
            Assert.NotNull(Recebido(Gateway, comando));
            // The log is polled because it is only complete once the disconnect message is
            // present.
            var log = await EsperarLog((string)envio["ipPort"]);
            // Reading the log again after it finished is expected to return only MSG_FIM_LOG.
            var fim = (await Enviar(HttpMethod.Post, "Comandos/GetLog", new { IpPort = (string)envio["ipPort"] })).Corpo;

            Assert.Equal("Sucesso", (string)envio["Status"]);
            // The finished log holds three lines joined by "\n", in this order: connected,
            // smartwatch reply, disconnected.
            Assert.Equal(string.Join("\n", ComandoEnvioMensagem.MSG_SERVIDOR_CONECTADO, ComandoEnvioMensagem.MSG_RETORNO_SMARTWATCH, ComandoEnvioMensagem.MSG_SERVIDOR_DESCONECTADO), log);
            Assert.Equal(ComandoEnvioMensagem.MSG_FIM_LOG, (string)fim["Message"]);
            Assert.Equal(HttpStatusCode.Unauthorized, anonimo.Status);
            Assert.Equal(HttpStatusCode.BadRequest, deOutro.Status);
        }

        /// <summary>
        /// Polls GetLog up to 100 times, 50 ms apart, so roughly five seconds in all. It returns
        /// the log once it contains the disconnect message, otherwise null, so the caller's
        /// equality assertion fails instead of waiting forever.
        /// </summary>
        private static async Task<string> EsperarLog(string ipPort)
        {
            for (var i = 0; i < 100; i++)
            {
                var log = (string)(await Enviar(HttpMethod.Post, "Comandos/GetLog", new { IpPort = ipPort })).Corpo["Message"];
                if (log.Contains(ComandoEnvioMensagem.MSG_SERVIDOR_DESCONECTADO))
                {
                    return log;
                }

                await Task.Delay(50);
            }

            return null;
        }
    }
}
