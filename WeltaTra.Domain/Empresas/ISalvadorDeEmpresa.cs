/*
 * Contract for persisting an Empresa through one synchronous call.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Empresas
{
    public interface ISalvadorDeEmpresa
    {
        void Salvar(Empresa empresa);
    }
}
