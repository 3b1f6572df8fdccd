/*
 * Splits notifications into alerts and plain notifications. Description gives each one's label.
 */
using System.ComponentModel;

namespace WeltaTra.Domain.Enums
{
    public enum GrupoNotificacao
    {
        [Description("Alerta")]
        Alerta = 1,

        [Description("Notificação")]
        Notificacao = 2
    }
}
