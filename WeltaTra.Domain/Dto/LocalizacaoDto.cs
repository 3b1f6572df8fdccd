/*
 * GPS location shapes: the list form holds coordinates as strings plus speed and angle, and the
 * full form adds the wristband.
 */
using System;

namespace WeltaTra.Domain.Dto
{
    public class LocalizacaoDto : LocalizacaoListDto
    {
        public virtual PulseiraDto Pulseira { get; set; }
    }

    public class LocalizacaoListDto
    {
        public int Id { get; set; }
        public int IdIdoso { get; set; }
        public DateTime Data { get; set; }
        /// <summary>
        /// Nullable, unlike Data, so a reading may have no device timestamp.
        /// </summary>
        public DateTime? DataAparelho { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public decimal Velocidade { get; set; }
        public decimal Angulo { get; set; }
    }
}
