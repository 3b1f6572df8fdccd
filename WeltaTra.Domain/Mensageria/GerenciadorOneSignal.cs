/*
 * Sends push messages through the OneSignal REST API: NotificarAsync targets the device of the
 * client who owns a stored notification's elderly person, and Testar sends synchronously to one
 * player id or, with none, to the subscribed segment. Both build the request in CriarRequisicao
 * from appSettings and throw on a non-success status.
 */
using Newtonsoft.Json;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using WeltaTra.Domain.Context;

namespace WeltaTra.Domain.Mensageria
{
    internal class GerenciadorOneSignal : IGerenciadorOneSignal
    {
        /// <summary>
        /// One static HttpClient serves every instance and call; per-request data goes only on each
        /// HttpRequestMessage.
        /// </summary>
        private static readonly HttpClient Cliente = new HttpClient();
        private readonly IWeltaTraContext _context;

        public GerenciadorOneSignal(IWeltaTraContext context)
        {
            _context = context;
        }

        public async Task NotificarAsync(int idNotificacao)
        {
            var notificacao = await _context.Notificacoes.AsNoTracking()
                                            .Where(q => q.Id == idNotificacao)
                                            .Select(q => new { q.Texto, q.Idoso.Cliente.PlayerId })
                                            .FirstOrDefaultAsync();
            // Nothing is sent when no notification has the id or its client has no player id,
            // which also keeps a null playerId from reaching CriarRequisicao, where it means a
            // broadcast.
            if (string.IsNullOrWhiteSpace(notificacao?.PlayerId))
            {
                return;
            }

            using (var resposta = await Cliente.SendAsync(CriarRequisicao(notificacao.Texto, notificacao.PlayerId)))
            {
                resposta.EnsureSuccessStatusCode();
            }
        }

        public void Testar(string mensagem, string playerId = null)
        {
            using (var resposta = Cliente.Send(CriarRequisicao(mensagem, playerId)))
            {
                resposta.EnsureSuccessStatusCode();
            }
        }

        private static HttpRequestMessage CriarRequisicao(string mensagem, string playerId)
        {
            var corpo = new
            {
                app_id = ConfigurationManager.AppSettings["OneSignalAppId"],
                include_player_ids = playerId == null ? null : new[] { playerId },
                included_segments = playerId == null ? new[] { "Subscribed Users" } : null,
                contents = new { en = mensagem }
            };

            var requisicao = new HttpRequestMessage(HttpMethod.Post, ConfigurationManager.AppSettings["OneSignalUrl"]);
            requisicao.Headers.TryAddWithoutValidation("Authorization", "Basic " + ConfigurationManager.AppSettings["OneSignalChave"]);
            requisicao.Content = new StringContent(JsonConvert.SerializeObject(corpo, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), Encoding.UTF8, "application/json");
            return requisicao;
        }
    }
}
