/*
 * Stored message about an elderly person; GerenciadorOneSignal pushes its Texto to the owning
 * client's device.
 */
using System;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Models
{
    public class Notificacao
    {
        public int Id { get; set; }

        public int IdIdoso { get; set; }

        public virtual Idoso Idoso { get; set; }

        public DateTime Data { get; set; }

        public TipoDeNotificacao Tipo { get; set; }

        public string Texto { get; set; }
    }
}
