/*
 * Async contract for storing a location reported by a band. SalvadorDeAlarme calls it.
 */
using WeltaTra.Domain.Models;
using System.Threading.Tasks;

namespace WeltaTra.Domain.Localizacoes
{
    public interface ISalvadorDeLocalizacao
    {
        Task SalvarAsync(Localizacao localizacao, Pulseira pulseira);
    }
}
