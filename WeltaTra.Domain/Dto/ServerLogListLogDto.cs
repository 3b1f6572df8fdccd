/*
 * A log list row with the same fields as ServerLogDto.
 */
using System;

namespace WeltaTra.Domain.Dto
{   
    public class ServerLogListLogDto
    {
        public int Id { get; set; }

        public string TextoLog { get; set; }

        public DateTime DataHora { get; set; }
    }
}
