/*
 * Reversible text encoding helpers. Encrypt writes each ASCII byte as a decimal number, joins the
 * numbers with dots, appends "-" and the key, and then Base64-encodes the result. Decrypt undoes
 * these steps and returns null when the key differs or any step fails.
 */
using System;
using System.Linq;
using System.Text;

namespace WeltaTra.Domain.Helpers
{
    public class Converter
    {
        public static string EncodeToBase64(string str)
        {
            try
            {
                // ASCII turns non-ASCII characters into '?', so those characters do not survive a
                // round trip.
                var bytes = Encoding.ASCII.GetBytes(str);
                return Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string DecodeFrom64(string str)
        {
            try
            {
                var bytes = Convert.FromBase64String(str);
                return Encoding.ASCII.GetString(bytes);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string Encrypt(string str, string chave)
        {
            // Example: "Ab" with key "k" becomes "65.98-k" before Base64 encoding.
            return EncodeToBase64(string.Join(".", Encoding.ASCII.GetBytes(str)) + "-" + chave);
        }

        public static string Decrypt(string str, string chave)
        {
            try
            {
                var texto = DecodeFrom64(str).Split('-');
                if (texto[1] != chave) { return null; }
                var resultado = texto[0].Split('.');
                byte[] bytes = new byte[resultado.Length];
                for (var i = 0; i < resultado.Length; i++)
                {
                    // Convert.ToByte throws on a non-number or a value over 255; the catch below
                    // turns that into null.
                    bytes[i] = Convert.ToByte(resultado[i]);
                }
                return Encoding.ASCII.GetString(bytes);
            }
            catch 
            {
                return null;
            }
        }
    }
}
