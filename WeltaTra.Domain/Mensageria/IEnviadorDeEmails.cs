/*
 * Outgoing emails: account recovery with a url and code, new-password notice, and contact-form
 * message.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Mensageria
{
    public interface IEnviadorDeEmails
    {
        void RecuperarSenha(Usuario usuario, string url, string codigo);

        void NovaSenha(Usuario usuario);

        void Contato(string nome, string email, string telefone, string mensagem);
    }
}
