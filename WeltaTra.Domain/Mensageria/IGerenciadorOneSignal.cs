/*
 * OneSignal push: sends a stored notification by id, or a test message, optionally to one player.
 */
using WeltaTra.Domain.Models;
using System.Threading.Tasks;

namespace WeltaTra.Domain.Mensageria
{
    public interface IGerenciadorOneSignal
    {
        Task NotificarAsync(int idNotificacao);

        void Testar(string mensagem, string playerId = null);
    }
}
