/*
 * Checks the elderly-person endpoints over HTTP through the shared Ambiente helpers. Each test
 * builds a fresh client login and an elderly person linked to a new wristband. It then looks at
 * the same data as the owner, as a second client and as an anonymous caller. The assertions expect
 * exactly one item or none, so they rely on each test creating its own client and IMEI rather than
 * on shared data.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class IdosoTests
    {
        [Fact]
        public async Task IdosoCriadoComImeiFicaPareadoEListadoSoParaSeuCliente()
        {
            var login = await NovoCliente();
            var (imei, idIdoso) = await NovoIdosoComPulseira(login);

            var idosos = (await Enviar(HttpMethod.Get, "Idosos/All", login: login)).Corpo;
            // A second, freshly created client must get an empty list. This shows the list is
            // filtered by owner, not just gated by login.
            var deOutro = (await Enviar(HttpMethod.Get, "Idosos/All", login: await NovoCliente())).Corpo;
            var anonimo = await Enviar(HttpMethod.Get, "Idosos/All");

            // Single() also asserts that the owner sees exactly one elderly person.
            Assert.Equal(idIdoso, (int)idosos.Single()["Pulseira"]["IdIdoso"]);
            Assert.Equal(imei, (string)idosos.Single()["Pulseira"]["Imei"]);
            Assert.Empty(deOutro);
            Assert.Equal(HttpStatusCode.Unauthorized, anonimo.Status);
        }

        [Fact]
        public async Task AtualizarTrocaAPulseiraMantemSemImeiERecusaIdDesconhecidoOuDeOutroCliente()
        {
            var login = await NovoCliente();
            var (imeiAntigo, idIdoso) = await NovoIdosoComPulseira(login);
            var imeiNovo = Unico();
            // Registers an unlinked wristband so it can be assigned in the update below.
            await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imeiNovo });

            // An update with no Pulseira must keep the current wristband. Re-posting the old IMEI
            // returns the existing record, whose IdIdoso still points here.
            var semImei = await Enviar(HttpMethod.Post, "Idosos", new { Id = idIdoso, Nome = "Renomeado", DataDeNascimento = "1940-01-01" }, login);
            var pulseiraMantida = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imeiAntigo })).Corpo;
            await Enviar(HttpMethod.Post, "Idosos", new { Id = idIdoso, Nome = "Renomeado", DataDeNascimento = "1940-01-01", Pulseira = new { Imei = imeiNovo } }, login);
            // After switching to the new IMEI, the old wristband is expected to have a null
            // IdIdoso.
            var antiga = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imeiAntigo })).Corpo;
            // Another client updating this id must get 400. The later check that the name is still
            // "Renomeado" confirms nothing was written.
            var deOutro = await Enviar(HttpMethod.Post, "Idosos", new { Id = idIdoso, Nome = "De outro", DataDeNascimento = "1940-01-01" }, await NovoCliente());
            var idoso = (await Enviar(HttpMethod.Get, "Idosos/All", login: login)).Corpo.Single();
            // int.MaxValue is used as an id that no test creates.
            var desconhecido = await Enviar(HttpMethod.Post, "Idosos", new { Id = int.MaxValue, Nome = "X" }, login);

            Assert.Equal("Idoso atualizado com sucesso", (string)semImei.Corpo);
            Assert.Equal(idIdoso, (int)pulseiraMantida["IdIdoso"]);
            Assert.Null((int?)antiga["IdIdoso"]);
            Assert.Equal("Renomeado", (string)idoso["Nome"]);
            Assert.Equal(imeiNovo, (string)idoso["Pulseira"]["Imei"]);
            Assert.Equal(HttpStatusCode.BadRequest, desconhecido.Status);
            Assert.Equal(HttpStatusCode.BadRequest, deOutro.Status);
        }
    }
}
