/*
 * Wristband state for display: identity, IMEI, battery and signal readings, phone number, work
 * mode and monitoring interval. Two computed labels turn the nullable mode and interval into
 * readable text.
 */
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using System;

namespace WeltaTra.Domain.Dto
{
    public class PulseiraDto
    {
        public int Id { get; set; }
        public int? IdIdoso { get; set; }
        public DateTime? DataDeAtualizacao { get; set; }
        public string Imei { get; set; }
        public int Bateria { get; set; }
        public int SinalGsm { get; set; }
        public int? SinalWifi { get; set; }
        public int QuantidadeDeSatelite { get; set; }
        public string Telefone { get; set; }
        public ModoDeTrabalho? ModoDeTrabalho { get; set; }
        public int? IntervaloDeMonitoramento { get; set; }
        public bool Excluido { get; set; }
        public string NomeDoIdoso { get; set; }

        /// <summary>
        /// Reads the enum member's attributes through ToDescriptionString, which yields an empty
        /// string when the member has neither attribute; a null mode shows the Portuguese "not
        /// defined" text.
        /// </summary>
        public string NomeDoModoDeTrabalho
        {
            get
            {
                if (ModoDeTrabalho != null)
                {
                    return ModoDeTrabalho.Value.ToDescriptionString();
                }

                return "Não definido";
            }
        }

        /// <summary>
        /// Example: an interval of 15 gives "15 min"; null falls back to the same "not defined"
        /// text.
        /// </summary>
        public string NomeDoIntervaloDeMonitoramento
        {
            get
            {
                if (IntervaloDeMonitoramento != null)
                {
                    return $"{IntervaloDeMonitoramento.Value} min";
                }

                return "Não definido";
            }
        }

    }
}
