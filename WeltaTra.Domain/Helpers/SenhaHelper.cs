/*
 * Generates random passwords with a shared cryptographic generator: numeric passwords of a given
 * length, and pronounceable ones made of letters followed by a single digit.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace WeltaTra.Domain.Helpers
{
    public static class SenhaHelper
    {
        private static readonly RandomNumberGenerator Gerador = RandomNumberGenerator.Create();

        /// <summary>
        /// Returns a value in [minimo, maximo], both ends included, as minimo plus a random uint
        /// modulo the size of the range; Proximo(0, 9) uses valor % 10.
        /// </summary>
        private static int Proximo(int minimo, int maximo)
        {
            if (maximo <= minimo) { return minimo; }
            var bytes = new byte[4];
            // The lock serialises use of the single static generator.
            lock (Gerador)
            {
                Gerador.GetBytes(bytes);
            }
            var valor = BitConverter.ToUInt32(bytes, 0);
            return minimo + (int)(valor % (uint)(maximo - minimo + 1));
        }

        public static string GerarSenhaNumerica(int tamanho)
        {
            var s = new StringBuilder();
            // A zero or negative tamanho gives an empty string.
            for (var i = 0; i < tamanho; i++)
            {
                s.Append(Proximo(0, 9));
            }
            return s.ToString();
        }

        public static string GerarSenhaPronunciavel(int tamanho)
        {
            var letras = Enumerable.Range('a', 26).Select(q=> (char)q).ToArray();
            var vogais = "aeiou".ToCharArray();
            var consoantesApenas = letras.Where(w => !vogais.Contains(w)).ToArray();

            if (tamanho < 3)
            {
                throw new Exception("Poucos caracteres para uma senha");
            }

            var s = new StringBuilder();
            bool ultimoFoiUmaCosoante = false;

            // Builds tamanho - 1 letters. A consonant is allowed only at the start or after a
            // vowel, so two consonants never sit side by side, and the trailing digit brings the
            // total length to tamanho.
            for (var i = 0; i < tamanho - 1; i++)
            {

                if ((Proximo(0, 1) == 0) && !ultimoFoiUmaCosoante)
                {
                    s.Append(consoantesApenas[Proximo(0, consoantesApenas.Length - 1)]);
                    ultimoFoiUmaCosoante = true;
                }
                else
                {
                    s.Append(vogais[Proximo(0, vogais.Length - 1)]);
                    ultimoFoiUmaCosoante = false;
                }
            }
            return $"{s}{GerarSenhaNumerica(1)}";
        }
    }
}
