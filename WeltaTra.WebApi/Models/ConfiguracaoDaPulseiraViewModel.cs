/*
 * Request body pairing a watch IMEI with a time value and a working mode.
 */
using WeltaTra.Domain.Enums;

namespace WeltaTra.WebApi.Models
{
    public class ConfiguracaoDaPulseiraViewModel
    {
        public string Imei { get; set; }

        public int Tempo { get; set; }

        public ModoDeTrabalho ModoDeTrabalho { get; set; }
    }
}
