/*
 * Watch known by Imei, optionally assigned to an elderly person, with its last battery and signal
 * readings and soft deletion through Excluido.
 */
using System;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Models
{
    public class Pulseira
    {
        public int Id { get; set; }

        public int? IdIdoso { get; set; }

        public virtual Idoso Idoso { get; set; }

        public string Imei { get; set; }

        public int Bateria { get; set; }

        public int SinalGsm { get; set; }

        public int? SinalWifi { get; set; }

        public string Telefone { get; set; }

        /// <summary>
        /// Nullable; SalvadorDeLocalizacaoLBS keeps the stored value rather than the incoming one.
        /// </summary>
        public ModoDeTrabalho? ModoDeTrabalho { get; set; }

        public int? IntervaloDeMonitoramento { get; set; }

        public DateTime? DataDeAtualizacao { get; set; }

        public bool Excluido { get; set; }
    }
}
