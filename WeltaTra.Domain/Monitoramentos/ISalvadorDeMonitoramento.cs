/*
 * Async contract for storing a monitoring reading sent by a band.
 */
using WeltaTra.Domain.Models;
using System.Threading.Tasks;

namespace WeltaTra.Domain.Monitoramentos
{
    public interface ISalvadorDeMonitoramento
    {
        Task SalvarAsync(Monitoramento monitoramento, Pulseira pulseira);
    }
}
