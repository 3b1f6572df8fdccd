/*
 * Request body with a watch IMEI and a working mode.
 */
using WeltaTra.Domain.Enums;

namespace WeltaTra.WebApi.Models
{
    public class ModoDeTrabalhoViewModel
    {
        public string Imei { get; set; }

        public ModoDeTrabalho ModoDeTrabalho { get; set; }
    }
}
