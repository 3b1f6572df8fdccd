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

            Assert.Equal(HttpStatusCode.BadRequest, repetido.Status);
            Assert.Equal("O e-mail informado não está disponível", (string)repetido.Corpo["Message"]);
            Assert.Equal(email, (string)perfil.Corpo["Email"]);
            Assert.NotEqual("segredo", (string)perfil.Corpo["Senha"]);
        }

        [Fact]
        public async Task PerfilPedeLoginRecusaSenhaErradaEAtualizaDadosEPlayerId()
        {
            var login = await NovoCliente();

            var anonimo = await Enviar(HttpMethod.Get, "Clientes");
            var senhaErrada = await Enviar(HttpMethod.Get, "Clientes", login: login + "x");
            await Enviar(HttpMethod.Put, "Clientes", new { Nome = "Novo Nome", Email = "outro@teste.com", DataDeNascimento = "1980-02-03" }, login);
            await Enviar(HttpMethod.Put, "Clientes/UpdatePlayerId", new { PlayerId = "player-9" }, login);
            var perfil = (await Enviar(HttpMethod.Get, "Clientes", login: login)).Corpo;

            Assert.Equal("É necessário estar logado", (string)anonimo.Corpo["Message"]);
            Assert.Equal(HttpStatusCode.Unauthorized, senhaErrada.Status);
            Assert.Equal("Novo Nome", (string)perfil["Nome"]);
            Assert.Equal(login.Split(':')[0], (string)perfil["Email"]);
            Assert.Equal(new DateTime(1980, 2, 3), (DateTime)perfil["DataDeNascimento"]);
            Assert.Equal("player-9", (string)perfil["PlayerId"]);
        }

        [Fact]
        public async Task TesteDeNotificacaoVaiAUmPlayerOuATodos()
        {
            var mensagem = Unico();

            await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem, PlayerId = "player-1" });
            await Enviar(HttpMethod.Post, "Clientes/TestarNotificacao", new { Mensagem = mensagem + "todos" });

            Assert.NotNull(Recebido(OneSignal, mensagem, "\"include_player_ids\":[\"player-1\"]"));
            Assert.NotNull(Recebido(OneSignal, mensagem + "todos", "included_segments"));
        }
    }
}
