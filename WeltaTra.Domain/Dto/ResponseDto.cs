/*
 * Result wrapper: a sequence of items plus an optional total count.
 */
using System.Collections.Generic;

namespace WeltaTra.Domain.Dto
{
    public class ResponseDto<T>
    {
        public IEnumerable<T> Result { get; set; }
        public int? Total { get; set; }
    }

}
