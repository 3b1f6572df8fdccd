/*
 * Calls the domain services directly through Ambiente.Resolver instead of the controllers. It
 * checks their effects in the database with a fresh WeltaTraContext and in the queues of the
 * fakes. The tests cover alarms, clients with their elderly people, companies with their clients,
 * account recovery by e-mail, the contact e-mail, LBS locations and server logs.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WeltaTra.Context;
using WeltaTra.Domain.Alarmes;
using WeltaTra.Domain.Clientes;
using WeltaTra.Domain.Empresas;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Localizacoes;
using WeltaTra.Domain.Log;
using WeltaTra.Domain.Mensageria;
using WeltaTra.Domain.Models;
using WeltaTra.Domain.Seguranca;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class DominioTests
    {
        [Fact]
        public async Task AlarmeSalvaComLocalizacaoENotificaOCliente()
        {
            var playerId = Unico();
            var (imei, idIdoso) = await NovoIdosoComPulseira(await NovoCliente(playerId));
            // Posting an IMEI that is already registered still returns a watch body, which becomes
            // the Pulseira that the services take.
            var pulseira = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei })).Corpo.ToObject<Pulseira>();

            // This one call must store the alarm and the location under the watch's elderly person
            // and create an SOS notification, whose push must reach the client's player.
            await Resolver<ISalvadorDeAlarme>().SalvarAsync(new Alarme { TipoDeAlarme = TipoDeAlarme.Sos }, pulseira, new Localizacao { Latitude = "-23.5", Longitude = "-46.6" });

            using (var context = new WeltaTraContext())
            {
                Assert.Equal(TipoDeAlarme.Sos, context.Alarmes.Single(q => q.IdIdoso == idIdoso).TipoDeAlarme);
                Assert.Equal("-23.5", context.Localizacoes.Single(q => q.IdIdoso == idIdoso).Latitude);
                Assert.Equal(TipoDeNotificacao.SOS, context.Notificacoes.Single(q => q.IdIdoso == idIdoso).Tipo);
            }

            Assert.NotNull(Recebido(OneSignal, playerId, "precisa de ajuda"));
        }

        [Fact]
        public async Task ClienteSalvoComSeusIdososPareiaERemoveOsQueSaem()
        {
            var imei = Unico();
            var idPulseira = (int)(await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei })).Corpo["Id"];
            var cliente = new Cliente { Nome = "Com idosos", Email = Unico() + "@teste.com", DataDeNascimento = new DateTime(1970, 1, 1) };
            // One elderly person takes the watch and the other has none. Salvar fills cliente.Id,
            // which the queries below use.
            cliente.Idosos.Add(new Idoso { Nome = "Fica", IdPulseira = idPulseira, DataDeNascimento = new DateTime(1940, 1, 1), DataInicial = DateTime.Today });
            cliente.Idosos.Add(new Idoso { Nome = "Sai", DataDeNascimento = new DateTime(1940, 1, 1), DataInicial = DateTime.Today });

            Resolver<ISalvadorDeCliente>().Salvar(cliente);
            Idoso fica;
            using (var context = new WeltaTraContext())
            {
                // AsNoTracking leaves fica detached, so it can go into a new Cliente and be saved
                // through another context.
                fica = context.Idosos.AsNoTracking().Single(q => q.IdCliente == cliente.Id && q.Nome == "Fica");
                Assert.Equal(2, context.Idosos.Count(q => q.IdCliente == cliente.Id));
                // Saving the person also points the watch back to it through IdIdoso.
                Assert.Equal(fica.Id, context.Pulseiras.Single(q => q.Id == idPulseira).IdIdoso);
            }

            // The second save lists only "Fica", so "Sai" must be removed while the watch stays
            // paired with "Fica".
            var alterado = new Cliente { Id = cliente.Id, Nome = "Com idosos", Email = cliente.Email, DataDeNascimento = cliente.DataDeNascimento };
            alterado.Idosos.Add(fica);
            Resolver<ISalvadorDeCliente>().Salvar(alterado);

            using (var context = new WeltaTraContext())
            {
                Assert.Equal("Fica", context.Idosos.Single(q => q.IdCliente == cliente.Id).Nome);
                Assert.Equal(fica.Id, context.Pulseiras.Single(q => q.Id == idPulseira).IdIdoso);
            }
        }

        [Fact]
        public async Task EmpresaSalvaComSeusClientesQueEntramComSuaSenhaOuSemSenha()
        {
            var email = Unico() + "@teste.com";
            var empresa = new Empresa { Nome = "Empresa", Email = Unico() + "@empresa.com" };
            // The first client has a password and logs in with it below; the second has none and
            // must still be saved.
            empresa.Clientes.Add(new Cliente { Nome = "Da empresa", Email = email, Senha = "senha2", DataDeNascimento = new DateTime(1970, 1, 1) });
            empresa.Clientes.Add(new Cliente { Nome = "Sem senha", Email = Unico() + "@teste.com", DataDeNascimento = new DateTime(1970, 1, 1) });

            Resolver<ISalvadorDeEmpresa>().Salvar(empresa);
            var perfil = await Enviar(HttpMethod.Get, "Clientes", login: email + ":senha2");

            Assert.Equal(HttpStatusCode.OK, perfil.Status);
            using (var context = new WeltaTraContext())
            {
                // Each client is tied to the company through Empresa_Id, and the company ends up
                // with both clients.
                Assert.Equal(empresa.Id, context.Clientes.Single(q => q.Email == email).Empresa_Id);
                Assert.Equal(2, context.Empresas.Single(q => q.Id == empresa.Id).Clientes.Count);
            }
        }

        [Fact]
        public async Task RecuperacaoMandaCodigoDeUmSoUsoDepoisNovaSenhaComQueOClienteEntra()
        {
            var login = await NovoCliente();
            var email = login.Split(':')[0];

            // The mail carries the given address followed by "?codigo=" and the code; the regex
            // takes the code up to the next whitespace.
            Resolver<IControladorDeRecuperacaoDeConta>().EnviarConfirmacao(email, "http://app/recuperar");
            var codigo = Regex.Match(Recebido(Emails, "To: " + email, "http://app/recuperar?codigo="), @"codigo=(\S+)").Groups[1].Value;
            Resolver<IControladorDeRecuperacaoDeConta>().GerarNovaSenha(codigo);
            // The second mail gives the new password after "nova senha é: ".
            var senha = Regex.Match(Recebido(Emails, "To: " + email, "nova senha é"), @"nova senha é: (\S+)").Groups[1].Value;
            // A code works only once: a second call throws a plain Exception with the message
            // asserted below.
            var deNovo = Assert.Throws<Exception>(() => Resolver<IControladorDeRecuperacaoDeConta>().GerarNovaSenha(codigo));

            Assert.Equal(HttpStatusCode.OK, (await Enviar(HttpMethod.Get, "Clientes", login: email + ":" + senha)).Status);
            // The password the client registered with no longer works.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Enviar(HttpMethod.Get, "Clientes", login: login)).Status);
            Assert.Equal("Código de segurança inválido", deNovo.Message);
        }

        [Fact]
        public void ContatoChegaAoEnderecoDoSistema()
        {
            var mensagem = Unico();

            Resolver<IEnviadorDeEmails>().Contato("Maria", "maria@teste.com", "11 99999-0000", mensagem);

            // The contact message goes to the address in Constantes.user and carries the sender's
            // name, e-mail, phone and text.
            Assert.NotNull(Recebido(Emails, "To: " + Constantes.user, "maria@teste.com", "11 99999-0000", mensagem));
        }

        [Fact]
        public async Task LocalizacaoLbsEServerLogSaoGravados()
        {
            var (imei, idIdoso) = await NovoIdosoComPulseira(await NovoCliente());
            var pulseira = (await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei })).Corpo.ToObject<Pulseira>();
            var texto = Unico();

            // The LBS location is stored under the watch's elderly person, and the unique Cid
            // finds it again.
            await Resolver<ISalvadorDeLocalizacaoLBS>().SalvarAsync(new LocalizacaoLBS { Mcc = "724", Cid = texto }, pulseira);
            Resolver<ISalvadorDeServerLog>().Salvar(new ServerLog { TextoLog = texto, DataHora = DateTime.Now });

            using (var context = new WeltaTraContext())
            {
                Assert.Equal(texto, context.LocalizacoesLBS.Single(q => q.IdIdoso == idIdoso).Cid);
                // Exactly one log holds the unique text, so Salvar stores it only once.
                Assert.Equal(1, context.ServerLogs.Count(q => q.TextoLog == texto));
            }
        }
    }
}
