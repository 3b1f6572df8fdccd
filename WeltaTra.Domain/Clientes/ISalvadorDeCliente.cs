/*
 * Contract for saving a client, implemented by SalvadorDeCliente.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Clientes
{
    public interface ISalvadorDeCliente
    {
        void Salvar(Cliente cliente);
    }
}
