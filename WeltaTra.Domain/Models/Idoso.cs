/*
 * Elderly person owned by one required Cliente through IdCliente, soft-deleted through Excluido,
 * with a start date and an optional end date.
 */
using System;
using System.Collections.Generic;

namespace WeltaTra.Domain.Models
{
    public class Idoso
    {
        public int Id { get; set; }

        public int IdCliente { get; set; }

        public virtual Cliente Cliente { get; set; }

        public string Nome { get; set; }

        public string GrauDeParentesco { get; set; }

        public DateTime DataDeNascimento { get; set; }

        public bool Excluido { get; set; }

        /// <summary>
        /// Not the key of the Pulseiras relation, which WeltaTraContext builds on Pulseira.IdIdoso.
        /// </summary>
        public int? IdPulseira { get; set; }

        public DateTime DataInicial { get; set; }

        public DateTime? DataFinal { get; set; }

        public virtual ICollection<Pulseira> Pulseiras { get; set; } = new List<Pulseira>();
    }
}
