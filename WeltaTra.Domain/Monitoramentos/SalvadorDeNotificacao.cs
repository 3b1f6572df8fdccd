/*
 * Turns a saved health reading into alert notifications. It uses the person's own limit
 * configuration, or the shared one if there is none, and checks heart rate, blood pressure and
 * oxygen saturation against those limits. Each value out of range adds one notification to a
 * pending list. The list is written in one SaveChanges before any notification is pushed through
 * OneSignal by its id. A second entry point stores and pushes a single notification built from an
 * alarm, with text supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Mensageria;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Monitoramentos
{
    internal class SalvadorDeNotificacao : ISalvadorDeNotificacao
    {
        private readonly IWeltaTraContext _context;
        private readonly IGerenciadorOneSignal _gerenciadorOneSignal;
        /// <summary>
        /// Pending notifications that the Verificar methods fill and SalvarAsync(Monitoramento)
        /// writes out.
        /// </summary>
        private readonly List<Notificacao> _notificacoes;

        public SalvadorDeNotificacao(IWeltaTraContext context, IGerenciadorOneSignal gerenciadorOneSignal)
        {
            _context = context;
            _gerenciadorOneSignal = gerenciadorOneSignal;
            _notificacoes = new List<Notificacao>();
        }

        public async Task SalvarAsync(Monitoramento monitoramento)
        {
            var configuracao = await _context.Configuracoes.AsNoTracking().FirstOrDefaultAsync(q => q.IdIdoso == monitoramento.IdIdoso);
            if (configuracao == null)
            {
                // A configuration row with no IdIdoso holds the default limits for anyone without
                // their own. If neither exists, no checks run.
                configuracao = await _context.Configuracoes.AsNoTracking().FirstOrDefaultAsync(q => q.IdIdoso == null);
                if (configuracao == null)
                {
                    return;
                }
            }

            // The person's name goes into each notification text, so a reading for an unknown
            // person produces none.
            var idoso = await _context.Idosos.AsNoTracking().FirstOrDefaultAsync(q => q.Id == monitoramento.IdIdoso);
            if (idoso == null)
            {
                return;
            }

            VerificarFrequenciaCardiaca(monitoramento, configuracao, idoso);
            VerificarPressao(monitoramento, configuracao, idoso);
            VerificarSaturacao(monitoramento, configuracao, idoso);

            if (!_notificacoes.Any())
            {
                return;
            }

            foreach (var notificacao in _notificacoes)
            {
                _context.Notificacoes.AddOrUpdate(notificacao);
            }
            // The ids passed to NotificarAsync below are read after this save, so the save must
            // come first.
            await _context.SaveChangesAsync();

            foreach (var notificacao in _notificacoes)
            {
                await _gerenciadorOneSignal.NotificarAsync(notificacao.Id);
            }

            _context.EntityStateDetachedAll();
        }

        /// <summary>
        /// Unlike the reading path, this stores exactly one notification with the caller's type,
        /// text and date, and takes only IdIdoso from the alarme.
        /// </summary>
        public async Task SalvarAsync(Alarme alarme, string nomeDoIdoso, TipoDeNotificacao tipo, string texto, DateTime data)
        {
            var notificacao = new Notificacao()
            {
                IdIdoso = alarme.IdIdoso,
                Data = data,
                Tipo = tipo,
                Texto = texto
            };

            _context.Notificacoes.AddOrUpdate(notificacao);
            await _context.SaveChangesAsync();
            await _gerenciadorOneSignal.NotificarAsync(notificacao.Id);
            _context.EntityStateDetachedAll();
        }

        private void VerificarFrequenciaCardiaca(Monitoramento monitoramento, Configuracao configuracao, Idoso idoso)
        {
            if (monitoramento.FrequenciaCardiaca == null)
            {
                return;
            }

            // Both bounds are exclusive. With limits 50 and 120, a reading of 120 passes, while
            // 130 raises a notification.
            if (monitoramento.FrequenciaCardiaca < configuracao.FrequenciaCardiacaMinima || monitoramento.FrequenciaCardiaca > configuracao.FrequenciaCardiacaMaxima)
            {
                var notificacao = new Notificacao()
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    IdIdoso = monitoramento.IdIdoso,
                    Tipo = TipoDeNotificacao.FrequenciaCardiaca
                };
                // The text is the short date, the short time, " - ", the name and the message, all
                // in the current culture's formats.
                notificacao.Texto = notificacao.Data.ToShortDateString() + " " + notificacao.Data.ToShortTimeString() + " - " + idoso.Nome + " teve uma alteração na frequência cardíaca";
                _notificacoes.Add(notificacao);
            }
        }

        private void VerificarPressao(Monitoramento monitoramento, Configuracao configuracao, Idoso idoso)
        {
            // If only one of the two values is null, its comparisons below are false under lifted
            // nullable rules, so only the other value is checked.
            if (monitoramento.Sistolica == null && monitoramento.Diastolica == null)
            {
                return;
            }

            if (monitoramento.Sistolica < configuracao.SistolicaMinima || monitoramento.Sistolica > configuracao.SistolicaMaxima)
            {
                var notificacao = new Notificacao()
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    IdIdoso = monitoramento.IdIdoso,
                    Tipo = TipoDeNotificacao.Pressao
                };
                notificacao.Texto = notificacao.Data.ToShortDateString() + " " + notificacao.Data.ToShortTimeString() + " - " + idoso.Nome + " teve uma alteração na pressão";
                _notificacoes.Add(notificacao);
            }

            // This is checked separately from systolic, so a reading out of range on both produces
            // two pressure notifications with the same text.
            if (monitoramento.Diastolica < configuracao.DiastolicaMinima || monitoramento.Diastolica > configuracao.DiastolicaMaxima)
            {
                var notificacao = new Notificacao()
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    IdIdoso = monitoramento.IdIdoso,
                    Tipo = TipoDeNotificacao.Pressao
                };
                notificacao.Texto = notificacao.Data.ToShortDateString() + " " + notificacao.Data.ToShortTimeString() + " - " + idoso.Nome + " teve uma alteração na pressão";
                _notificacoes.Add(notificacao);
            }
        }

        private void VerificarSaturacao(Monitoramento monitoramento, Configuracao configuracao, Idoso idoso)
        {
            // A null saturation is skipped. Otherwise the same exclusive-bound rule as heart rate
            // applies.
            if (monitoramento.Saturacao == null)
            {
                return;
            }

            if (monitoramento.Saturacao < configuracao.SaturacaoMinima || monitoramento.Saturacao > configuracao.SaturacaoMaxima)
            {
                var notificacao = new Notificacao()
                {
                    Data = DateTimeHelper.HorarioDeBrasilia(DateTime.Now),
                    IdIdoso = monitoramento.IdIdoso,
                    Tipo = TipoDeNotificacao.Saturacao
                };
                notificacao.Texto = notificacao.Data.ToShortDateString() + " " + notificacao.Data.ToShortTimeString() + " - " + idoso.Nome + " teve uma alteração na saturação de O²";
                _notificacoes.Add(notificacao);
            }
        }
    }
}
