/*
 * Starts the Web API in memory and fake OneSignal, SMTP and gateway servers once per test run, and
 * gives tests helpers to call the API, wait for what the fakes receive, and create clients,
 * administrators and elderly people with watches. The static constructor registers the routes,
 * puts an HttpServer behind an HttpClient, and then opens the listeners, each on a background loop
 * that lasts as long as the process. Each fake records what it receives in its own queue, and
 * nothing ever empties these queues. Tests find their own entries by the unique texts that Unico
 * makes. Test parallelization is turned off for the assembly, so tests use the shared queues and
 * database one at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeltaTra.Context;
using WeltaTra.Domain.Comandos;
using WeltaTra.Domain.Models;
using WeltaTra.WebApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeltaTra.Tests
{
    // The program as the host joins it (WebApiConfig.Register behind an HttpServer), on the database that
    // stubs/banco.sh loads, with fakes of OneSignal, SMTP and the watch gateway on the ports of testhost.dll.config.
    public static class Ambiente
    {
        /// <summary>
        /// Resolver also uses this configuration, resolving services through its
        /// DependencyResolver.
        /// </summary>
        public static readonly HttpConfiguration Config = new HttpConfiguration();
        /// <summary>
        /// Holds the raw JSON body of each request posted to the OneSignal fake, one entry per
        /// request.
        /// </summary>
        public static readonly ConcurrentQueue<string> OneSignal = new ConcurrentQueue<string>();
        /// <summary>
        /// Holds one entry per mail: its DATA lines joined by newlines, plus the decoded body when
        /// the mail declares base64.
        /// </summary>
        public static readonly ConcurrentQueue<string> Emails = new ConcurrentQueue<string>();
        /// <summary>
        /// Holds text read from either gateway port, one entry per read rather than per message.
        /// </summary>
        public static readonly ConcurrentQueue<string> Gateway = new ConcurrentQueue<string>();
        private static readonly HttpClient Http;

        static Ambiente()
        {
            // Registration runs before the HttpServer is built on the configuration. Requests sent
            // through Http reach that server without a socket, and BaseAddress only completes
            // relative URLs such as "Clientes".
            WebApiConfig.Register(Config);
            Http = new HttpClient(new HttpServer(Config)) { BaseAddress = new Uri("http://localhost/") };

            var ouvinte = new HttpListener();
            ouvinte.Prefixes.Add("http://localhost:6081/");
            ouvinte.Start();
            // Queues each request body and then closes the response empty. The loop never ends, so
            // the listener stays up for the whole run.
            Task.Run(async () =>
            {
                while (true)
                {
                    var contexto = await ouvinte.GetContextAsync();
                    OneSignal.Enqueue(await new StreamReader(contexto.Request.InputStream).ReadToEndAsync());
                    contexto.Response.Close();
                }
            });

            // Plays a minimal SMTP dialogue: greeting 220, "250 ok" to every command, 354 for DATA
            // followed by lines up to a lone ".", and 221 on QUIT or when the client closes.
            Ouvir(6025, async (leitor, escritor) =>
            {
                await escritor.WriteLineAsync("220 smtp");
                string linha;
                while ((linha = await leitor.ReadLineAsync()) != null && linha != "QUIT")
                {
                    if (linha == "DATA")
                    {
                        await escritor.WriteLineAsync("354 dados");
                        var linhas = new List<string>();
                        while ((linha = await leitor.ReadLineAsync()) != ".")
                        {
                            linhas.Add(linha);
                        }

                        // The body is every line after the first empty line, which ends the
                        // headers. The lines are joined with no separator, so base64 wrapped over
                        // several lines decodes as one string.
                        var corpo = string.Concat(linhas.SkipWhile(q => q != "").Skip(1));
                        var base64 = linhas.Contains("Content-Transfer-Encoding: base64");
                        // The raw lines are kept too, so that Recebido can match header text such
                        // as "To: " and body text in the same entry.
                        Emails.Enqueue(string.Join("\n", linhas) + (base64 ? "\n" + Encoding.UTF8.GetString(Convert.FromBase64String(corpo)) : ""));
                    }

                    await escritor.WriteLineAsync("250 ok");
                }

                await escritor.WriteLineAsync("221 fim");
            });

            // Both ports queue what they read, but only 6101 writes the reply after each read, so
            // a client that waits for an answer gets one only there.
            foreach (var porta in new[] { 6100, 6101 })
            {
                Ouvir(porta, async (leitor, escritor) =>
                {
                    var buffer = new char[1024];
                    int lidos;
                    while ((lidos = await leitor.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        Gateway.Enqueue(new string(buffer, 0, lidos));
                        if (porta == 6101)
                        {
                            await escritor.WriteAsync(ComandoEnvioMensagem.MSG_RETORNO_SMARTWATCH);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Accepts loopback connections forever and runs atender on its own task for each one, so a
        /// slow client does not hold up the others.
        /// </summary>
        private static void Ouvir(int porta, Func<StreamReader, StreamWriter, Task> atender)
        {
            var ouvinte = new TcpListener(IPAddress.Loopback, porta);
            ouvinte.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var cliente = await ouvinte.AcceptTcpClientAsync();
                    _ = Task.Run(async () =>
                    {
                        using (cliente)
                        using (var escritor = new StreamWriter(cliente.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                        {
                            // The writer flushes on every write and ends lines with CRLF, as SMTP
                            // needs. Once atender returns, the writer and the client are disposed,
                            // which closes the connection.
                            await atender(new StreamReader(cliente.GetStream()), escritor);
                        }
                    });
                }
            });
        }

        public static T Resolver<T>()
        {
            // Each call begins a new dependency scope and leaves it open, so the service it
            // returns stays usable after the call.
            return (T)Config.DependencyResolver.BeginScope().GetService(typeof(T));
        }

        public static string Unico()
        {
            // Gives twelve hex characters of a new GUID, used for e-mails, IMEIs and messages that
            // no other test produces.
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // Waits for a fake to receive something that holds every given text.
        public static string Recebido(ConcurrentQueue<string> fila, params string[] textos)
        {
            // Polls up to 100 times with 50 ms pauses, about five seconds in all, and gives null
            // if nothing matches by then.
            for (var i = 0; i < 100; i++)
            {
                // Gives the oldest entry that holds all the texts. Entries stay in the queue, so
                // an entry from an earlier test can match too unless one of the texts is unique.
                var achado = fila.FirstOrDefault(q => textos.All(q.Contains));
                if (achado != null)
                {
                    return achado;
                }

                Thread.Sleep(50);
            }

            return null;
        }

        /// <summary>
        /// login is "email:senha" and goes out as HTTP Basic, the base64 of its UTF-8 bytes. An
        /// error status is returned rather than thrown, and an empty response body gives a null
        /// Corpo.
        /// </summary>
        public static async Task<(HttpStatusCode Status, JToken Corpo)> Enviar(HttpMethod metodo, string url, object corpo = null, string login = null)
        {
            var requisicao = new HttpRequestMessage(metodo, url);
            if (corpo != null)
            {
                requisicao.Content = new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");
            }

            if (login != null)
            {
                requisicao.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(login)));
            }

            var resposta = await Http.SendAsync(requisicao);
            var texto = await resposta.Content.ReadAsStringAsync();
            return (resposta.StatusCode, texto.Length == 0 ? null : JToken.Parse(texto));
        }

        // Registers a client through POST /Clientes and gives its "email:senha" login.
        public static async Task<string> NovoCliente(string playerId = null)
        {
            var email = Unico() + "@teste.com";
            // The response is ignored here; a failed registration shows up later as a refused
            // login.
            await Enviar(HttpMethod.Post, "Clientes", new { Nome = "Cliente", Email = email, Senha = "senha1", DataDeNascimento = "1970-01-01" });
            var login = email + ":senha1";
            if (playerId != null)
            {
                await Enviar(HttpMethod.Put, "Clientes/UpdatePlayerId", new { PlayerId = playerId }, login);
            }

            return login;
        }

        // Registers a client and makes it an administrator (Master) in the database.
        public static async Task<string> NovoAdministrador()
        {
            var login = await NovoCliente();
            // The e-mail is the part of the login before the first colon.
            var email = login.Split(':')[0];
            using (var context = new WeltaTraContext())
            {
                // Single throws unless the registration created exactly one user with this e-mail.
                context.Usuarios.Single(q => q.Email == email).Master = TipoUsuario.Administrador;
                context.SaveChanges();
            }

            return login;
        }

        // Creates a watch and an elderly person of the client paired to it; gives the IMEI and the elderly person's Id.
        public static async Task<(string Imei, int IdIdoso)> NovoIdosoComPulseira(string login)
        {
            var imei = Unico();
            // Registers the watch with no login before the elderly person refers to it by IMEI.
            await Enviar(HttpMethod.Post, "Pulseiras", new { Imei = imei });
            await Enviar(HttpMethod.Post, "Idosos", new { Nome = "Idoso " + imei, DataDeNascimento = "1940-01-01", Pulseira = new { Imei = imei } }, login);
            var idosos = (await Enviar(HttpMethod.Get, "Idosos/All", login: login)).Corpo;
            // Finds the elderly person's Id by matching the IMEI in the client's list; First
            // throws if nothing matches.
            return (imei, idosos.First(q => (string)q["Pulseira"]["Imei"] == imei)["Id"].Value<int>());
        }
    }
}
