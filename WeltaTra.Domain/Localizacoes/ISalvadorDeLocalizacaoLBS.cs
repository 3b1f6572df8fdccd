/*
 * Counterpart of ISalvadorDeLocalizacao for LocalizacaoLBS records from a band.
 */
using WeltaTra.Domain.Models;
using System.Threading.Tasks;

namespace WeltaTra.Domain.Localizacoes
{
    public interface ISalvadorDeLocalizacaoLBS
    {
        Task SalvarAsync(LocalizacaoLBS localizacao, Pulseira pulseira);
    }
}
