/*
 * Writes one ServerLog row at once through the shared context; the synchronous SaveChanges also
 * flushes any other pending changes on that context.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Log
{
    internal class SalvadorDeServerLog : ISalvadorDeServerLog
    {
        private readonly IWeltaTraContext _context;

        public SalvadorDeServerLog(IWeltaTraContext context)
        {
            _context = context;
        }

        public void Salvar(ServerLog serverlog)
        {
            _context.ServerLogs.Add(serverlog);
            _context.SaveChanges();
        }
    }
}
