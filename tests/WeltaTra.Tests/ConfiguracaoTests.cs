/*
 * Checks that a configuration is read from the elderly person's own row, then from the global row
 * without IdIdoso, and then from a default with Id 0, and that saving obeys ownership. The test
 * first deletes every global row in the shared database and leaves one new one behind, with a
 * maximum heart rate of 130.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using WeltaTra.Context;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class ConfiguracaoTests
    {
        [Fact]
        public async Task SalvaPorIdosoELeComRecuoParaAGlobalEDepoisParaOPadrao()
        {
            var login = await NovoCliente();
            var (_, idIdoso) = await NovoIdosoComPulseira(login);
            using (var context = new WeltaTraContext())
            {
                // With no global row left, a read must fall through to the built-in default.
                context.Configuracoes.RemoveRange(context.Configuracoes.Where(q => q.IdIdoso == null));
                context.SaveChanges();
            }

            // A configuration without IdIdoso is refused to a client.
            var semIdoso = await Enviar(HttpMethod.Post, "Configuracoes", new { FrequenciaCardiacaMinima = 40 }, login);
            var padrao = (await Enviar(HttpMethod.Get, $"Configuracoes/{idIdoso}", login: login)).Corpo;
            using (var context = new WeltaTraContext())
            {
                context.Configuracoes.Add(new Domain.Models.Configuracao { FrequenciaCardiacaMaxima = 130 });
                context.SaveChanges();
            }

            var global = (await Enviar(HttpMethod.Get, $"Configuracoes/{idIdoso}", login: login)).Corpo;
            // Sending the global row's Id together with an IdIdoso must not overwrite the global
            // row; the last assert finds its 130 unchanged.
            await Enviar(HttpMethod.Post, "Configuracoes", new { Id = (int)global["Id"], IdIdoso = idIdoso, FrequenciaCardiacaMaxima = 100 }, login);
            // A second save for the same person updates that person's row instead of adding one,
            // so exactly one row remains, holding 110.
            await Enviar(HttpMethod.Post, "Configuracoes", new { IdIdoso = idIdoso, FrequenciaCardiacaMaxima = 110 }, login);
            // A client that does not own the elderly person is refused.
            var deOutro = await Enviar(HttpMethod.Post, "Configuracoes", new { IdIdoso = idIdoso, FrequenciaCardiacaMaxima = 1 }, await NovoCliente());
            var propria = (await Enviar(HttpMethod.Get, $"Configuracoes/{idIdoso}", login: login)).Corpo;

            Assert.Equal(HttpStatusCode.BadRequest, semIdoso.Status);
            Assert.Equal(0, (int)padrao["Id"]);
            Assert.Equal(130, (int)global["FrequenciaCardiacaMaxima"]);
            Assert.Equal(110, (int)propria["FrequenciaCardiacaMaxima"]);
            Assert.Equal(idIdoso, (int)propria["IdIdoso"]);
            Assert.Equal(HttpStatusCode.BadRequest, deOutro.Status);
            using (var context = new WeltaTraContext())
            {
                Assert.Equal(1, context.Configuracoes.Count(q => q.IdIdoso == idIdoso));
                Assert.Equal(130, context.Configuracoes.Single(q => q.IdIdoso == null).FrequenciaCardiacaMaxima);
            }
        }
    }
}
