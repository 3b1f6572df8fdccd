/*
 * Stores a location reading from a wristband. The wristband is looked up by IMEI among non-deleted
 * rows; if none is found or it has no linked person, nothing is saved. Otherwise the wristband and
 * the location are stamped with Brasília time and upserted in one transaction, and then all
 * tracked entities are detached.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace WeltaTra.Domain.Localizacoes
{
    internal class SalvadorDeLocalizacao : ISalvadorDeLocalizacao
    {
        private readonly IWeltaTraContext _context;

        public SalvadorDeLocalizacao(IWeltaTraContext context)
        {
            _context = context;
        }

        public async Task SalvarAsync(Localizacao localizacao, Pulseira pulseira)
        {
            var pulseiraDoBanco = await _context.Pulseiras.AsNoTracking().FirstOrDefaultAsync(q => q.Imei == pulseira.Imei && !q.Excluido);
            if (pulseiraDoBanco != null && pulseiraDoBanco.IdIdoso != null)
            {
                localizacao.IdIdoso = pulseiraDoBanco.IdIdoso.Value;

                // Async flow is enabled so that the ambient transaction carries across the awaits.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    pulseira.DataDeAtualizacao = DateTimeHelper.HorarioDeBrasilia(System.DateTime.Now);
                    // Copying the mode and interval from the stored row keeps the incoming object
                    // from overwriting the stored settings.
                    pulseira.ModoDeTrabalho = pulseiraDoBanco.ModoDeTrabalho;
                    pulseira.IntervaloDeMonitoramento = pulseiraDoBanco.IntervaloDeMonitoramento;
                    _context.Pulseiras.AddOrUpdate(pulseira);
                    await _context.SaveChangesAsync();

                    localizacao.Data = DateTimeHelper.HorarioDeBrasilia(System.DateTime.Now);
                    _context.Localizacoes.AddOrUpdate(localizacao);
                    await _context.SaveChangesAsync();

                    scope.Complete();
                }

                _context.EntityStateDetachedAll();
            }
        }
    }
}
