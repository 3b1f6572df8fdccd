/*
 * Converts a time to Brasília time using the Windows zone id; the input's Kind decides which zone
 * it is converted from.
 */
using System;

namespace WeltaTra.Domain.Helpers
{
    public static class DateTimeHelper
    {
        public static DateTime HorarioDeBrasilia(this DateTime data)
        {
            return TimeZoneInfo.ConvertTime(data, TimeZoneInfo.FindSystemTimeZoneById("E. South America Standard Time"));
        }
    }
}
