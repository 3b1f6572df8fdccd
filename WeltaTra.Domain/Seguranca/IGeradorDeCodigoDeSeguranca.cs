/*
 * Maps an id to a code string through Gerar, and a code back to an id through Recuperar.
 */
using WeltaTra.Domain.Seguranca;
using IronBug.Helpers;

namespace WeltaTra.Domain.Seguranca
{
    public interface IGeradorDeCodigoDeSeguranca
    {
        string Gerar(int id);

        int Recuperar(string codigo);
    }
}
