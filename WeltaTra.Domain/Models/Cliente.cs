/*
 * A Usuario extended with birth date, the player id GerenciadorOneSignal targets, an optional
 * company and the elderly it owns.
 */
using System;
using System.Collections.Generic;

namespace WeltaTra.Domain.Models
{
    public class Cliente : Usuario
    {
        public DateTime DataDeNascimento { get; set; }

        public string PlayerId { get; set; }

        public int? Empresa_Id { get; set; }

        public virtual Empresa Empresa { get; set; }

        public virtual ICollection<Idoso> Idosos { get; set; } = new List<Idoso>();
    }
}
