/*
 * Records an alarm reported by a wristband. The raw alarm, band and location are first written to
 * ServerLogs as JSON. The stored band is then looked up by Imei, and processing stops unless that
 * band is linked to an elderly person. Next the location is saved, the band and the alarm are
 * upserted together in one transaction, and for typed alarms notification text is built and passed
 * to ISalvadorDeNotificacao. All tracked entities are detached at the end, so the shared context
 * starts the next call empty.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Localizacoes;
using WeltaTra.Domain.Models;
using WeltaTra.Domain.Monitoramentos;
using Newtonsoft.Json;
using System;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace WeltaTra.Domain.Alarmes
{
    internal class SalvadorDeAlarme : ISalvadorDeAlarme
    {
        private readonly IWeltaTraContext _context;
        private readonly ISalvadorDeLocalizacao _salvadorDeLocalizacao;
        private readonly ISalvadorDeNotificacao _salvadorDeNotificacao;

        public SalvadorDeAlarme(IWeltaTraContext context, ISalvadorDeLocalizacao salvadorDeLocalizacao, ISalvadorDeNotificacao salvadorDeNotificacao)
        {
            _context = context;
            _salvadorDeLocalizacao = salvadorDeLocalizacao;
            _salvadorDeNotificacao = salvadorDeNotificacao;
        }

        public async Task SalvarAsync(Alarme alarme, Pulseira pulseira, Localizacao localizacao)
        {
            _context.ServerLogs.Add(new ServerLog
            {
                DataHora = DateTimeHelper.HorarioDeBrasilia(DateTime.UtcNow),
                TextoLog = "alarme: " + JsonConvert.SerializeObject(alarme) + " | \r\n                               " +
                           "pulseira: " + JsonConvert.SerializeObject(pulseira) + " | \r\n                               " +
                           "localizacao: " + JsonConvert.SerializeObject(localizacao)
            });
            // The log is saved before the band lookup, so alarms from unknown or unlinked bands
            // still leave a log row.
            await _context.SaveChangesAsync();

            // The band is loaded without tracking, so this copy only supplies stored values and
            // does not clash with the incoming band object that AddOrUpdate attaches later.
            var pulseiraDoBanco = await _context.Pulseiras.AsNoTracking().FirstOrDefaultAsync(q => q.Imei == pulseira.Imei);

            // requer idoso cadastrado
            if (pulseiraDoBanco == null || !pulseiraDoBanco.IdIdoso.HasValue)
            {
                return;
            }

            // Location is optional. When it is null, the alarm and band are still saved.
            if (localizacao != null)
            {
                await _salvadorDeLocalizacao.SalvarAsync(localizacao, pulseira);
            }

            alarme.IdIdoso = pulseiraDoBanco.IdIdoso.Value;
            // The alarm is bound to the elderly person linked to the stored band. Any IdIdoso on
            // the incoming alarm is overwritten.
            alarme.Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);

            // The band and the alarm either both persist or neither does. If a SaveChangesAsync
            // throws, the scope is disposed without Commit and the transaction rolls back.
            using (var scope = _context.BeginTransaction())
            {
                pulseira.DataDeAtualizacao = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);
                // The stored work mode and interval are copied onto the incoming band, so
                // AddOrUpdate keeps the values already in the database rather than whatever the
                // device message carried.
                pulseira.ModoDeTrabalho = pulseiraDoBanco.ModoDeTrabalho;
                pulseira.IntervaloDeMonitoramento = pulseiraDoBanco.IntervaloDeMonitoramento;

                _context.Pulseiras.AddOrUpdate(pulseira);
                await _context.SaveChangesAsync();

                _context.Alarmes.AddOrUpdate(alarme);
                await _context.SaveChangesAsync();

                scope.Commit();
            }

            // Every defined TipoDeAlarme member is 1 to 4, so an alarm left at the default 0
            // creates no notification.
            if (alarme.TipoDeAlarme > 0)
                await SalvarNotificacao(alarme);

            _context.EntityStateDetachedAll();
        }

        /// <summary>
        /// Builds the notification text for the alarm's elderly person. The alarm types are mapped
        /// explicitly because their numbers differ from TipoDeNotificacao: for example Sos 1 maps
        /// to SOS 5 and Queda 3 maps to Queda 4. An unmatched type sends empty text with the
        /// default type 0.
        /// </summary>
        private async Task SalvarNotificacao(Alarme alarme)
        {
            var idoso = await _context.Idosos.AsNoTracking().FirstOrDefaultAsync(x => x.Id == alarme.IdIdoso);

            string texto = string.Empty;
            // This single timestamp is used both inside the text and as the notification time.
            // Date and time are formatted with the current culture.
            DateTime data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now);
            TipoDeNotificacao tipoNot = default(TipoDeNotificacao);

            if (alarme.TipoDeAlarme == TipoDeAlarme.Queda)
            {
                texto = "URGENTE! " + idoso.Nome + " caiu às " + data.ToShortDateString() + " " + data.ToShortTimeString();
                tipoNot = TipoDeNotificacao.Queda;
            }
            if (alarme.TipoDeAlarme == TipoDeAlarme.Sos)
            {
                texto = "URGENTE! " + idoso.Nome + " precisa de ajuda. Solicitação feita às " + data.ToShortDateString() + " " + data.ToShortTimeString();
                tipoNot = TipoDeNotificacao.SOS;
            }
            if (alarme.TipoDeAlarme == TipoDeAlarme.BateriaBaixa)
            {
                texto = "URGENTE! O aparelho do " + idoso.Nome + " está com bateria baixa. Notificação feita às " + data.ToShortDateString() + " " + data.ToShortTimeString();
                tipoNot = TipoDeNotificacao.BateriaBaixa;
            }
            if (alarme.TipoDeAlarme == TipoDeAlarme.ForaDoPulso)
            {
                texto = "O aparelho do " + idoso.Nome + " está fora do Pulso. Notificação feita às " + data.ToShortDateString() + " " + data.ToShortTimeString();
                tipoNot = TipoDeNotificacao.ForaDoPulso;
            }

            await _salvadorDeNotificacao.SalvarAsync(
                alarme,
                idoso.Nome,
                tipoNot,
                texto,
                data
            );
        }
    }

    public interface ISalvadorDeAlarme
    {
        Task SalvarAsync(Alarme alarme, Pulseira pulseira, Localizacao localizacao);
    }
}
