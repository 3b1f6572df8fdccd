/*
 * Exercises the history lists through the API. Heart-rate readings beyond the configured limits
 * become notifications. The lists of readings, locations, LBS locations and notifications filter
 * by IMEI and dates, page with CurrentPage and ItemsPerPage, reject bad pages, and refuse clients
 * that don't own the IMEI. Readings, locations and logs are posted without a login, but reading
 * the lists needs one.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class HistoricoTests
    {
        [Fact]
        public async Task SinaisVitaisForaDoLimiteViramNotificacaoEnviadaAoCliente()
        {
            var playerId = Unico();
            var login = await NovoCliente(playerId);
            var (imei, idIdoso) = await NovoIdosoComPulseira(login);
            // Limits of 50 to 120 are saved for this person, so the reading of 150 below is over
            // the maximum.
            await Enviar(HttpMethod.Post, "Configuracoes", new { IdIdoso = idIdoso, FrequenciaCardiacaMinima = 50, FrequenciaCardiacaMaxima = 120 }, login);

            await Enviar(HttpMethod.Post, "Monitoramentos", new { FrequenciaCardiaca = 150, Pulseira = new { Imei = imei } });
            var notificacoes = (await Enviar(HttpMethod.Get, "Notificacoes?CurrentPage=1", login: login)).Corpo;
            var deOutro = (await Enviar(HttpMethod.Get, "Notificacoes?CurrentPage=1", login: await NovoCliente())).Corpo;

            // Single requires exactly one notification, the one raised by that reading.
            var texto = (string)notificacoes["Result"].Single()["Texto"];
            Assert.Contains("teve uma alteração na frequência cardíaca", texto);
            // The notification list gives no Total here, unlike the lists of readings and
            // locations below.
            Assert.Null((int?)notificacoes["Total"]);
            Assert.Empty(deOutro["Result"]);
            // The push to the client's player carries the same text as the stored notification.
            Assert.NotNull(Recebido(OneSignal, playerId, texto));
        }

        [Fact]
        public async Task MonitoramentosPorImeiDatasEPaginaComTotal()
        {
            var login = await NovoCliente();
            var (imei, _) = await NovoIdosoComPulseira(login);
            foreach (var frequencia in new[] { 61, 62, 63 })
            {
                await Enviar(HttpMethod.Post, "Monitoramentos", new { FrequenciaCardiaca = frequencia, Pulseira = new { Imei = imei } });
            }

            // Three readings at two per page: page 2 holds only the third, 63, while Total counts
            // all three readings of the IMEI.
            var pagina = (await Enviar(HttpMethod.Get, $"Monitoramentos?Imei={imei}&ItemsPerPage=2&CurrentPage=2", login: login)).Corpo;
            // A start date in the future and an end date in the past both leave no readings, so
            // Total is 0.
            var futuro = (await Enviar(HttpMethod.Get, $"Monitoramentos?Imei={imei}&DataInicial=2999-01-01", login: login)).Corpo;
            var passado = (await Enviar(HttpMethod.Get, $"Monitoramentos?Imei={imei}&DataFinal=2000-01-01", login: login)).Corpo;
            // The IMEI belongs to another client's elderly person, so the list is refused.
            var deOutro = await Enviar(HttpMethod.Get, $"Monitoramentos?Imei={imei}&CurrentPage=1", login: await NovoCliente());

            Assert.Equal(63, (int)pagina["Result"].Single()["FrequenciaCardiaca"]);
            Assert.Equal(3, (int)pagina["Total"]);
            Assert.Equal(0, (int)futuro["Total"]);
            Assert.Equal(0, (int)passado["Total"]);
            Assert.Equal(HttpStatusCode.BadRequest, deOutro.Status);
        }

        [Theory]
        [InlineData("Monitoramentos", HttpStatusCode.BadRequest)]
        [InlineData("Localizacoes", HttpStatusCode.BadRequest)]
        [InlineData("LocalizacoesLbs", HttpStatusCode.BadRequest)]
        [InlineData("Notificacoes", HttpStatusCode.OK)]
        public async Task ListasRecusamPaginaInvalidaEImeiDesconhecido(string lista, HttpStatusCode comImeiDesconhecido)
        {
            var login = await NovoCliente();

            // The page checks take priority over the IMEI lookup: CurrentPage 0 and ItemsPerPage
            // -1 get their own messages even though IMEI 000 is unknown.
            var pagina = await Enviar(HttpMethod.Get, $"{lista}?Imei=000&CurrentPage=0", login: login);
            var tamanho = await Enviar(HttpMethod.Get, $"{lista}?Imei=000&ItemsPerPage=-1", login: login);
            var imei = await Enviar(HttpMethod.Get, $"{lista}?Imei=000", login: login);

            Assert.Equal("O menor número da página atual deve ser 1", (string)pagina.Corpo["Message"]);
            Assert.Equal("O tamanho da página deve ser maior que 0", (string)tamanho.Corpo["Message"]);
            // An unknown IMEI is refused for readings and locations, but the notification list
            // answers OK.
            Assert.Equal(comImeiDesconhecido, imei.Status);
        }

        [Theory]
        [InlineData("Localizacoes", "Latitude")]
        [InlineData("LocalizacoesLbs", "Cid")]
        public async Task LocalizacoesGravadasSaoListadasDaMaisNova(string lista, string campo)
        {
            var login = await NovoCliente();
            var (imei, idIdoso) = await NovoIdosoComPulseira(login);
            var pulseira = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei })).Corpo;

            foreach (var valor in new[] { "antiga", "nova" })
            {
                // The theory names the field to fill, and the watch body goes out as Pulseiras
                // returned it.
                await Enviar(HttpMethod.Post, lista, new JObject { [campo] = valor, ["Pulseira"] = pulseira });
            }

            // With one item per page and an end date far ahead, the newest entry comes first and
            // Total counts both entries.
            var pagina = (await Enviar(HttpMethod.Get, $"{lista}?Imei={imei}&ItemsPerPage=1&DataFinal=2999-01-01", login: login)).Corpo;
            var deOutro = await Enviar(HttpMethod.Get, $"{lista}?Imei={imei}&CurrentPage=1", login: await NovoCliente());

            Assert.Equal("nova", (string)pagina["Result"].Single()[campo]);
            // The location is saved under the elderly person who owns the watch.
            Assert.Equal(idIdoso, (int)pagina["Result"].Single()["IdIdoso"]);
            Assert.Equal(2, (int)pagina["Total"]);
            Assert.Equal(HttpStatusCode.BadRequest, deOutro.Status);
        }

        [Fact]
        public async Task ServerLogsSaoGravadosEListadosSoAoAdministrador()
        {
            var texto = Unico();

            // The log is posted without a login; only listing the logs needs one.
            await Enviar(HttpMethod.Post, "ServerLogs", new { TextoLog = texto, DataHora = "2026-12-11T10:00:00" });
            var todos = await Enviar(HttpMethod.Get, "ServerLogs/All", login: await NovoAdministrador());
            var cliente = await Enviar(HttpMethod.Get, "ServerLogs/All", login: await NovoCliente());
            var anonimo = await Enviar(HttpMethod.Get, "ServerLogs/All");

            Assert.Contains(todos.Corpo, q => (string)q["TextoLog"] == texto);
            // A plain client is refused with 400, and an anonymous caller with 401.
            Assert.Equal(HttpStatusCode.BadRequest, cliente.Status);
            Assert.Equal(HttpStatusCode.Unauthorized, anonimo.Status);
        }
    }
}
