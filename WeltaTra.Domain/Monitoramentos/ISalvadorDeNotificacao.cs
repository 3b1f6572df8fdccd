/*
 * Creates notifications from a monitoring reading or from an alarm. SalvadorDeAlarme uses the
 * alarm overload, supplying prebuilt text and time.
 */
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Models;
using System.Threading.Tasks;

namespace WeltaTra.Domain.Monitoramentos
{
    public interface ISalvadorDeNotificacao
    {
        Task SalvarAsync(Monitoramento monitoramento);

        Task SalvarAsync(Alarme alarme, string nomeDoIdoso, TipoDeNotificacao tipo, string texto, System.DateTime data);
    }
}
