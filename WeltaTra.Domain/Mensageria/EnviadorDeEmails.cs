/*
 * Sends plain-text e-mails over SMTP: a recovery link, a new password, and a contact message
 * addressed to Constantes.user, which is also every message's sender. Enviar reads host and port
 * from appSettings on each call and sends synchronously.
 */
using System.Configuration;
using System.Net.Mail;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Mensageria
{
    internal class EnviadorDeEmails : IEnviadorDeEmails
    {
        public void RecuperarSenha(Usuario usuario, string url, string codigo)
        {
            // The code is appended as a query string: url /senha with code 123 gives
            // /senha?codigo=123.
            Enviar(usuario.Email, $"{Constantes.NOME_SISTEMA} - Recuperação de senha",
                   $"Olá {usuario.Nome}, para gerar uma nova senha acesse: {url}?codigo={codigo}");
        }

        public void NovaSenha(Usuario usuario)
        {
            Enviar(usuario.Email, $"{Constantes.NOME_SISTEMA} - Nova senha",
                   $"Olá {usuario.Nome}, sua nova senha é: {usuario.Senha}");
        }

        public void Contato(string nome, string email, string telefone, string mensagem)
        {
            Enviar(Constantes.user, $"{Constantes.NOME_SISTEMA} - Contato de {nome}",
                   $"Nome: {nome}\nE-mail: {email}\nTelefone: {telefone}\nMensagem: {mensagem}");
        }

        private static void Enviar(string para, string assunto, string corpo)
        {
            // int.Parse throws if SmtpPorta is missing or not a number, before any connection
            // opens.
            var porta = int.Parse(ConfigurationManager.AppSettings["SmtpPorta"]);
            using (var cliente = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], porta))
            {
                cliente.Send(new MailMessage(Constantes.user, para, assunto, corpo));
            }
        }
    }
}
