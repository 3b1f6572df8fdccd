/*
 * Account recovery: sends a confirmation for an email and url, then generates a new password from
 * a code.
 */
namespace WeltaTra.Domain.Seguranca
{
    public interface IControladorDeRecuperacaoDeConta
    {
        void EnviarConfirmacao(string email, string url);

        void GerarNovaSenha(string codigo);
    }
}
