// Stands in for IIS, which hosted this Web API: an HttpListener on the URL in appSettings hands each request
// to an HttpServer built by WebApiConfig.Register, and writes its answer back.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.WebApi
{
    public static class Program
    {
        public static void Main()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            // HttpServer runs the whole Web API pipeline in memory, message handlers included; the
            // invoker lets the loop hand it requests.
            var servidor = new HttpMessageInvoker(new HttpServer(config));

            var ouvinte = new HttpListener();
            // HttpListener requires the prefix to end in a slash, or Add throws.
            ouvinte.Prefixes.Add(ConfigurationManager.AppSettings["UrlDaApi"]);
            ouvinte.Start();
            Console.WriteLine("WeltaTra.WebApi atendendo em " + ConfigurationManager.AppSettings["UrlDaApi"]);

            while (true)
            {
                // GetContext blocks until a request arrives; Atender is not awaited, so the loop
                // accepts the next request at once.
                var contexto = ouvinte.GetContext();
                // Only a faulted Atender runs the continuation, which aborts the connection so the
                // client is not left waiting.
                _ = Atender(servidor, contexto).ContinueWith(q => contexto.Response.Abort(), TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        private static async Task Atender(HttpMessageInvoker servidor, HttpListenerContext contexto)
        {
            using (var requisicao = new HttpRequestMessage(new HttpMethod(contexto.Request.HttpMethod), contexto.Request.Url))
            {
                var corpo = new MemoryStream();
                await contexto.Request.InputStream.CopyToAsync(corpo);
                // The body is read fully first; content is set even when empty, so content headers
                // below have a place.
                requisicao.Content = new ByteArrayContent(corpo.ToArray());
                foreach (var nome in contexto.Request.Headers.AllKeys)
                {
                    var valores = contexto.Request.Headers.GetValues(nome);
                    // Content headers such as Content-Type are refused by the request collection
                    // and go to the content instead.
                    if (!requisicao.Headers.TryAddWithoutValidation(nome, valores))
                    {
                        requisicao.Content.Headers.TryAddWithoutValidation(nome, valores);
                    }
                }

                using (var resposta = await servidor.SendAsync(requisicao, CancellationToken.None))
                {
                    contexto.Response.StatusCode = (int)resposta.StatusCode;
                    var bytes = resposta.Content == null ? new byte[0] : await resposta.Content.ReadAsByteArrayAsync();
                    // HttpListener keeps one header list, so response and content headers are
                    // merged into it.
                    foreach (var cabecalho in resposta.Content == null ? resposta.Headers : resposta.Headers.Concat(resposta.Content.Headers))
                    {
                        // Skipped because ContentLength64 below sets it from the bytes actually
                        // written.
                        if (cabecalho.Key != "Content-Length")
                        {
                            contexto.Response.Headers.Add(cabecalho.Key, string.Join(", ", cabecalho.Value));
                        }
                    }

                    contexto.Response.ContentLength64 = bytes.Length;
                    await contexto.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                    contexto.Response.Close();
                }
            }
        }
    }
}
