/*
 * Pagination filter with an IMEI and an optional start and end date.
 */
using System;
using IronBug.Pagination;

namespace WeltaTra.WebApi.Dtos
{
    public class FiltroPadrao : PaginationFilter
    {
        public string Imei { get; set; }

        public DateTime? DataInicial { get; set; }

        public DateTime? DataFinal { get; set; }
    }
}
