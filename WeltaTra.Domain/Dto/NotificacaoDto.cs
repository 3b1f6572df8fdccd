/*
 * Transfer shape of a notification: owning elderly id, time, TipoDeNotificacao kind and text, plus
 * optional elderly data.
 */
using WeltaTra.Domain.Enums;
using System;

namespace WeltaTra.Domain.Dto
{
    public class NotificacaoDto
    {
        public int Id { get; set; }

        public int IdIdoso { get; set; }

        public DateTime Data { get; set; }

        public TipoDeNotificacao Tipo { get; set; }

        public string Texto { get; set; }

        public virtual IdosoDto Idoso { get; set; }
    }
}
