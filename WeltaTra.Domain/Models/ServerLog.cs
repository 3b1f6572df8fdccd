/*
 * Free-text log line with its timestamp, saved by SalvadorDeServerLog.
 */
using System;

namespace WeltaTra.Domain.Models
{
    public class ServerLog
    {
        public int Id { get; set; }

        public string TextoLog { get; set; }

        public DateTime DataHora { get; set; }
    }
}
