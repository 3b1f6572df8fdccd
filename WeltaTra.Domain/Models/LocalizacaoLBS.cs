/*
 * Cell-based position held as four string identifiers; SalvadorDeLocalizacaoLBS sets IdIdoso from
 * the watch and Data through DateTimeHelper.
 */
using System;

namespace WeltaTra.Domain.Models
{
    public class LocalizacaoLBS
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
