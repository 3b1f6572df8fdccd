/*
 * Elderly-person record linked to a client by IdCliente, with name, degree of kinship, birth date
 * and assigned wristband.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class IdosoDto
    {
        public int Id { get; set; }
        public int IdCliente { get; set; }
        public string Nome { get; set; }
        public string GrauDeParentesco { get; set; }
        public DateTime DataDeNascimento { get; set; }
        public PulseiraDto Pulseira { get; set; }
    }
}
