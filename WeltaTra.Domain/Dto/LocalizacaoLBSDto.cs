/*
 * Cell-tower location shapes: the list form keeps Mcc, Mnc, Lac and Cid as strings along with
 * server and optional device times, and the full form adds the wristband.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class LocalizacaoLBSDto : LocalizacaoLBSListDto
    {
        public virtual PulseiraDto Pulseira { get; set; }
    }

    public class LocalizacaoLBSListDto
    {
        public int Id { get; set; }
        public int IdIdoso { get; set; }
        public DateTime Data { get; set; }
        public DateTime? DataAparelho { get; set; }
        public string Mcc { get; set; }
        public string Mnc { get; set; }
        public string Lac { get; set; }
        public string Cid { get; set; }
    }
}
