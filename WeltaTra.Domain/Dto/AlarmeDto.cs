/*
 * Alarm data shapes: AlarmeListDto carries the id, elderly-person id, timestamp and alarm type,
 * and AlarmeDto adds the related wristband and location.
 */
using WeltaTra.Domain.Enums;
using System;

namespace WeltaTra.Domain.Dto
{
    public class AlarmeDto : AlarmeListDto
    {
        public virtual PulseiraDto Pulseira { get; set; }
        public virtual LocalizacaoDto Localizacao { get; set; }
    }

    public class AlarmeListDto
    {
        public int Id { get; set; }
        public int IdIdoso { get; set; }
        public DateTime Data { get; set; }
        public TipoDeAlarme TipoDeAlarme { get; set; }
    }
}
