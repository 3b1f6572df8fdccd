/*
 * A monitoring list row that also carries its elderly person's data.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Dto
{
    public class MonitoramentoAllListDto : MonitoramentoListDto
    {
        public virtual IdosoDto Idoso { get; set; }
    }
}
