/*
 * Position of an elderly person with latitude and longitude kept as strings, speed and angle as
 * decimals, and an optional second timestamp.
 */
using System;

namespace WeltaTra.Domain.Models
{
    public class Localizacao
    {
        public int Id { get; set; }

        public int IdIdoso { get; set; }

        public DateTime Data { get; set; }

        public DateTime? DataAparelho { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public decimal Velocidade { get; set; }

        public decimal Angulo { get; set; }
    }
}
