/*
 * Client user shapes that add a birth date to the base user DTOs, plus a holder for a
 * push-notification player id.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class ClienteDto : UsuarioDto
    {
        public DateTime DataDeNascimento { get; set; }
    }

    public class ClienteCreateDto : UsuarioCreateDto
    {
        public DateTime DataDeNascimento { get; set; }
    }

    public class ClienteOneSignal
    {
        public string PlayerId { get; set; }
    }
}
