/*
 * Synchronous contract for persisting a single ServerLog entry.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Log
{
    public interface ISalvadorDeServerLog
    {
        void Salvar(ServerLog serverlog);
    }
}
