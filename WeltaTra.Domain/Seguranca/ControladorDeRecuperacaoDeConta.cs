/*
 * Handles password recovery in two steps. EnviarConfirmacao finds the user by e-mail, gets a
 * one-time code for that user's id and e-mails it with the given url. GerarNovaSenha later turns
 * that code back into the user, sets a new random password and e-mails it.
 */
using System;
using System.Linq;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Mensageria;
using IronBug.Security;

namespace WeltaTra.Domain.Seguranca
{
    internal class ControladorDeRecuperacaoDeConta : IControladorDeRecuperacaoDeConta
    {
        private readonly IWeltaTraContext _context;
        private readonly IEnviadorDeEmails _enviadorDeEmail;
        private readonly IGeradorDeCodigoDeSeguranca _geradorDeCodigoDeSeguranca;

        public ControladorDeRecuperacaoDeConta(IWeltaTraContext context, IEnviadorDeEmails enviadorDeEmail, IGeradorDeCodigoDeSeguranca geradorDeCodigoDeSeguranca)
        {
            _context = context;
            _enviadorDeEmail = enviadorDeEmail;
            _geradorDeCodigoDeSeguranca = geradorDeCodigoDeSeguranca;
        }

        public void EnviarConfirmacao(string email, string url)
        {
            var usuario = _context.Usuarios.SingleOrDefault(q => q.Email == email);
            if (usuario == null)
            {
                throw new Exception($"Esse e-mail não está cadastrado");
            }

            var codigoDeSeguranca = _geradorDeCodigoDeSeguranca.Gerar(usuario.Id);
            _enviadorDeEmail.RecuperarSenha(usuario, url, codigoDeSeguranca);
        }

        public void GerarNovaSenha(string codigo)
        {
            // An unknown or already used code yields 0. If no user matches the returned id, the
            // exception below is thrown.
            var idUsuario = _geradorDeCodigoDeSeguranca.Recuperar(codigo);
            var usuario = _context.Usuarios.Find(idUsuario);
            if (usuario == null)
            {
                throw new Exception("Código de segurança inválido");
            }

            var novaSenha = SenhaHelper.GerarSenhaPronunciavel(6);
            usuario.Senha = PasswordHelper.Encrypt(novaSenha);
            _context.SaveChanges();
            _context.EntityStateDetachedAll();
            // The plain password is put back only after the save, so the database keeps the
            // encrypted value while the e-mail gets the readable one.
            usuario.Senha = novaSenha;

            _enviadorDeEmail.NovaSenha(usuario);
        }
    }
}
