/*
 * One vital-signs reading of an elderly person; every measure is nullable, so a reading may carry
 * only some of them, while the Idoso link is required.
 */
using System;

namespace WeltaTra.Domain.Models
{
    public class Monitoramento
    {
        public int Id { get; set; }

        public int IdIdoso { get; set; }

        public virtual Idoso Idoso { get; set; }

        public DateTime Data { get; set; }

        public int? FrequenciaCardiaca { get; set; }

        public int? Sistolica { get; set; }

        public int? Diastolica { get; set; }

        public int? Saturacao { get; set; }

        public decimal? AcucarNoSangue { get; set; }
    }
}
