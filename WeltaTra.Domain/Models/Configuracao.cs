/*
 * Per-elderly minimum and maximum for heart rate, systolic and diastolic pressure and saturation;
 * IdIdoso is nullable, so a row may belong to no elderly person.
 */
namespace WeltaTra.Domain.Models
{
    public class Configuracao
    {
        public int Id { get; set; }

        public int? IdIdoso { get; set; }

        public int FrequenciaCardiacaMinima { get; set; }

        public int FrequenciaCardiacaMaxima { get; set; }

        public int SistolicaMinima { get; set; }

        public int SistolicaMaxima { get; set; }

        public int DiastolicaMinima { get; set; }

        public int DiastolicaMaxima { get; set; }

        public int SaturacaoMinima { get; set; }

        public int SaturacaoMaxima { get; set; }
    }
}
