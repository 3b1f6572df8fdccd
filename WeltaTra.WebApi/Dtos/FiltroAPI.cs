/*
 * Pagination filter with IMEI, dates, and client and company keys.
 */
namespace WeltaTra.WebApi.Dtos
{
    public class FiltroAPI : FiltroPadrao
    {
        public string ChaveCliente { get; set; }

        public string ChaveEmpresa { get; set; }
    }
}
