/*
 * Drives the client endpoints through Ambiente.Enviar. It covers registration with a duplicate
 * e-mail, login with Basic credentials, profile and PlayerId updates, and the test notification
 * that reaches the OneSignal fake.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;
using static WeltaTra.Tests.Ambiente;

namespace WeltaTra.Tests
{
    public class ClienteTests
    {
        [Fact]
        public async Task CadastroRecusaEmailJaUsadoEClienteEntraComSuaSenha()
        {
            var email = Unico() + "@teste.com";
            var cliente = new { Nome = "Ana", Email = email, Senha = "segredo", DataDeNascimento = "1970-05-01" };

            Assert.Equal(HttpStatusCode.OK, (await Enviar(HttpMethod.Post, "Clientes", cliente)).Status);
            var repetido = await Enviar(HttpMethod.Post, "Clientes", cliente);
            var perfil = await Enviar(HttpMethod.Get, "Clientes", login: email + ":segredo");
            // An anonymous POST that names the Id of an existing client must be refused. The last
            // assert logs in again with the first password to show that the client was not
            // rewritten.
            var sobreOutro = await Enviar(HttpMethod.Post, "Clientes", new { Id = (int)perfil.Corpo["Id"], Nome = "Eva", Email = Unico() + "@teste.com", Senha = "outra" });

            Assert.Equal(HttpStatusCode.BadRequest, repetido.Status);
            Assert.Equal("O e-mail informado não está disponível", (string)repetido.Corpo["Message"]);
            Assert.Equal(email, (string)perfil.Corpo["Email"]);
            // The profile returned to its owner carries no password.
            Assert.Null(perfil.Corpo["Senha"]);
            Assert.Equal(HttpStatusCode.BadRequest, sobreOutro.Status);
            Assert.Equal(HttpStatusCode.OK, (await Enviar(HttpMethod.Get, "Clientes", login: email + ":segredo")).Status);
        }

        [Fact]
        public async Task PerfilPedeLoginRecusaSenhaErradaEAtualizaDadosEPlayerIdSemPerderOTipo()
        {
            var login = await NovoAdministrador();

            var anonimo = await Enviar(HttpMethod.Get, "Clientes");
            // Adding "x" to the login spoils the password, which gives 401. The anonymous call
            // above gets a message instead.
            var senhaErrada = await Enviar(HttpMethod.Get, "Clientes", login: login + "x");
            // The request sends a new e-mail, but the asserts expect the old e-mail to stay while
            // the name and birth date change.
            await Enviar(HttpMethod.Put, "Clientes", new { Nome = "Novo Nome", Email = "outro@teste.com", DataDeNascimento = "1980-02-03" }, login);
            await Enviar(HttpMethod.Put, "Clientes/UpdatePlayerId", new { PlayerId = "player-9" }, login);
            var perfil = (await Enviar(HttpMethod.Get, "Clientes", login: login)).Corpo;

            Assert.Equal("É necessário estar logado", (string)anonimo.Corpo["Message"]);
            Assert.Equal(HttpStatusCode.Unauthorized, senhaErrada.Status);
            Assert.Equal("Novo Nome", (string)perfil["Nome"]);
            Assert.Equal(login.Split(':')[0], (string)perfil["Email"]);
            Assert.Equal(new DateTime(1980, 2, 3), (DateTime)perfil["DataDeNascimento"]);
            Assert.Equal("player-9", (string)perfil["PlayerId"]);
            // ServerLogs/All is refused to plain clients, so an OK here shows that the updates
            // kept the administrator type set by NovoAdministrador.
            Assert.Equal(HttpStatusCode.OK, (await Enviar(HttpMethod.Get, "ServerLogs/All", login: login)).Status);
        }

        [Fact]
        public async Task TesteDeNotificacaoVaiAoProprioPlayerOuATodosSoPeloAdministrador()
        {
            var mensagem = Unico();
            // The message also serves as the PlayerId, so the fake's body can be matched on both
            // at once.
            var login = await NovoCliente(mensagem);

            await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem, PlayerId = mensagem }, login);
            var anonimo = await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem + "anonimo", PlayerId = mensagem });
            // A client may target only its own PlayerId. Another player, or no PlayerId at all,
            // gives 400; sending to everyone is left to the administrator call below.
            var aOutro = await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem + "outro", PlayerId = "player-1" }, login);
            var aTodos = await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem + "todos" }, login);
            await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem + "admin" }, await NovoAdministrador());

            // The client's own test goes to its player through include_player_ids, while the
            // administrator's test goes to segments.
            Assert.NotNull(Recebido(OneSignal, mensagem, $"\"include_player_ids\":[\"{mensagem}\"]"));
            Assert.NotNull(Recebido(OneSignal, mensagem + "admin", "included_segments"));
            Assert.Equal("É necessário estar logado", (string)anonimo.Corpo["Message"]);
            Assert.Equal(HttpStatusCode.BadRequest, aOutro.Status);
            Assert.Equal(HttpStatusCode.BadRequest, aTodos.Status);
            // The suffixes keep each refused message distinct from the accepted ones, so a match
            // here could only come from a refused call.
            Assert.DoesNotContain(OneSignal, q => q.Contains(mensagem + "anonimo") || q.Contains(mensagem + "outro") || q.Contains(mensagem + "todos"));
        }
    }
}
