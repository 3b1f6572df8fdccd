/*
 * Extends the monitoring list record with its associated wristband.
 */
namespace WeltaTra.Domain.Dto
{
    public class MonitoramentoDto : MonitoramentoListDto
    {
        public virtual PulseiraDto Pulseira { get; set; }
    }
}
