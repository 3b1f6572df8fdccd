/*
 * Request body with a watch IMEI and a time value.
 */
namespace WeltaTra.WebApi.Models
{
    public class IntervaloDeLeituraViewModel
    {
        public string Imei { get; set; }

        public int Tempo { get; set; }
    }
}
