/*
 * Stored alarm for an elderly person, with its time and a TipoDeAlarme kind.
 */
using System;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Models
{
    public class Alarme
    {
        public int Id { get; set; }

        public int IdIdoso { get; set; }

        public DateTime Data { get; set; }

        public TipoDeAlarme TipoDeAlarme { get; set; }
    }
}
