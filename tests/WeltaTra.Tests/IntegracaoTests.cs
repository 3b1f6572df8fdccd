/*
 * Runs the same scenario against both Integracao/Notificacao and Integracao/Monitoramento, which
 * are called without a login. Setup gives the elderly person a maximum heart rate of 100 and posts
 * a reading of 130, so each list should hold one entry. It then attaches the client to a new
 * company straight through WeltaTraContext so that a company key can be built. Keys are made with
 * Converter.Encrypt and Settings.CHAVE. A key made with another secret must match nothing, while a
 * request with no filter at all is rejected.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using WeltaTra.Context;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class IntegracaoTests
    {
        [Theory]
        [InlineData("Notificacao")]
        [InlineData("Monitoramento")]
        public async Task ListaPorImeiChaveDoClienteOuDaEmpresa(string lista)
        {
            var login = await NovoCliente();
            var (imei, idIdoso) = await NovoIdosoComPulseira(login);
            // 130 is above the configured maximum of 100, so the monitoring posted next is
            // expected to yield a notification.
            await Enviar(HttpMethod.Post, "Configuracoes", new { IdIdoso = idIdoso, FrequenciaCardiacaMaxima = 100 }, login);
            await Enviar(HttpMethod.Post, "Monitoramentos", new { FrequenciaCardiaca = 130, Pulseira = new { Imei = imei } });
            // The login string starts with the email before the first ':', which is used to find
            // the client row.
            var email = login.Split(':')[0];
            int idCliente, idEmpresa;
            // The ids are read after SaveChanges, so the keys generated for the new rows are
            // filled in.
            using (var context = new WeltaTraContext())
            {
                var empresa = context.Empresas.Add(new Empresa { Nome = "Empresa" });
                var cliente = context.Clientes.Single(q => q.Email == email);
                cliente.Empresa = empresa;
                context.SaveChanges();
                (idCliente, idEmpresa) = (cliente.Id, empresa.Id);
            }

            // DataInicial of today still includes the reading posted above. A far-future date
            // (2999-01-01) must give Total 0.
            var porImei = (await Enviar(HttpMethod.Get, $"Integracao/{lista}?Imei={imei}&DataInicial={DateTime.Today:yyyy-MM-dd}")).Corpo;
            var porCliente = (await Enviar(HttpMethod.Get, $"Integracao/{lista}?ChaveCliente={Converter.Encrypt(idCliente.ToString(), Settings.CHAVE)}")).Corpo;
            var porEmpresa = (await Enviar(HttpMethod.Get, $"Integracao/{lista}?ChaveEmpresa={Converter.Encrypt(idEmpresa.ToString(), Settings.CHAVE)}")).Corpo;
            // A key encrypted with the wrong secret gives an empty result (Total 0), not an error
            // status.
            var chaveErrada = (await Enviar(HttpMethod.Get, $"Integracao/{lista}?ChaveCliente={Converter.Encrypt(idCliente.ToString(), "outra")}")).Corpo;
            var futuro = (await Enviar(HttpMethod.Get, $"Integracao/{lista}?Imei={imei}&DataInicial=2999-01-01")).Corpo;
            // Paging parameters alone are not a filter, so the request must fail with 400, the
            // same as sending no parameters.
            var semFiltro = await Enviar(HttpMethod.Get, $"Integracao/{lista}?CurrentPage=1");
            var nada = await Enviar(HttpMethod.Get, $"Integracao/{lista}");

            foreach (var resultado in new[] { porImei, porCliente, porEmpresa })
            {
                Assert.Equal(1, (int)resultado["Total"]);
                Assert.Equal(idIdoso, (int)resultado["Result"].Single()["Idoso"]["Id"]);
            }

            Assert.Equal(0, (int)chaveErrada["Total"]);
            Assert.Equal(0, (int)futuro["Total"]);
            Assert.Equal(HttpStatusCode.BadRequest, semFiltro.Status);
            Assert.Equal(HttpStatusCode.BadRequest, nada.Status);
        }
    }
}
