/*
 * Saves one health reading sent by a bracelet. It finds the bracelet record by IMEI, stamps the
 * reading with that bracelet's person and the current time, and then, in one transaction, updates
 * the bracelet's work mode and interval and stores the reading. Only after that transaction
 * commits is the reading passed to the notification saver, which checks it against limits.
 */
using System;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace WeltaTra.Domain.Monitoramentos
{
    internal class SalvadorDeMonitoramento : ISalvadorDeMonitoramento
    {
        private readonly IWeltaTraContext _context;
        private readonly ISalvadorDeNotificacao _salvadorDeNotificacao;

        public SalvadorDeMonitoramento(IWeltaTraContext context, ISalvadorDeNotificacao salvadorDeNotificacao)
        {
            _context = context;
            _salvadorDeNotificacao = salvadorDeNotificacao;
        }

        public async Task SalvarAsync(Monitoramento monitoramento, Pulseira pulseira)
        {
            // AsNoTracking returns a detached copy, so the AddOrUpdate below is what brings it
            // back into the context for the update.
            var pulseiraDoBanco = await _context.Pulseiras.AsNoTracking().FirstOrDefaultAsync(q => q.Imei == pulseira.Imei && !q.Excluido);
            // A bracelet that is missing, marked deleted or not linked to a person saves nothing
            // at all.
            if (pulseiraDoBanco?.IdIdoso != null)
            {
                monitoramento.IdIdoso = pulseiraDoBanco.IdIdoso.Value;
                monitoramento.Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);

                // The async flow option lets the ambient transaction follow the awaits. If
                // Complete is not reached, both saves roll back together.
                using (var transaction = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    pulseiraDoBanco.DataDeAtualizacao = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);
                    pulseiraDoBanco.ModoDeTrabalho = pulseira.ModoDeTrabalho;
                    pulseiraDoBanco.IntervaloDeMonitoramento = pulseira.IntervaloDeMonitoramento;

                    _context.Pulseiras.AddOrUpdate(pulseiraDoBanco);
                    await _context.SaveChangesAsync();

                    _context.Monitoramentos.AddOrUpdate(monitoramento);
                    await _context.SaveChangesAsync();

                    transaction.Complete();
                }
                await _salvadorDeNotificacao.SalvarAsync(monitoramento);
                _context.EntityStateDetachedAll();
            }
        }
    }
}
