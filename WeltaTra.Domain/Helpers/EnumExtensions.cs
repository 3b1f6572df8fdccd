/*
 * Enum and string helpers: description lookup, case-insensitive enum parsing and UTF-8 encoding.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text;

namespace WeltaTra.Domain.Helpers
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the EnumMember value if there is one, else the Description text, else an empty
        /// string. GetField returns nothing for a value that is not a named member, such as a
        /// combined flag, and the call then fails.
        /// </summary>
        public static string ToDescriptionString(this Enum val)
        {
            var attributes = (EnumMemberAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(EnumMemberAttribute), false);
            var description = string.Empty;
            if (attributes.Length == 0)
            {
                var attri = (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                description = attri.Length > 0 ? attri[0].Description : string.Empty;
            }
            else
            {
                description = attributes[0].Value;
            }

            return description;
        }

        public static T ParseEnum<T>(this string value)
        {
            // Ignores case; an unknown name throws ArgumentException.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static byte[] GetBytes(this string val)
        {
            return Encoding.UTF8.GetBytes(val);
        }
    }
}
