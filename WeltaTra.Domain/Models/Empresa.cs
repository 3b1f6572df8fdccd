/*
 * A Usuario that groups clients through their optional Empresa_Id.
 */
using System.Collections.Generic;

namespace WeltaTra.Domain.Models
{
    public class Empresa : Usuario
    {
        public virtual ICollection<Cliente> Clientes { get; set; } = new List<Cliente>();
    }
}
