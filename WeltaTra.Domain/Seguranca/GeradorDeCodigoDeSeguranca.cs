/*
 * Issues and redeems one-time codes that stand for a user id. The codes are kept in a static
 * dictionary shared by all instances and guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WeltaTra.Domain.Seguranca
{
    internal class GeradorDeCodigoDeSeguranca : IGeradorDeCodigoDeSeguranca
    {
        private static readonly Dictionary<string, int> Codigos;

        static GeradorDeCodigoDeSeguranca()
        {
            Codigos = new Dictionary<string, int>();
        }

        public string Gerar(int id)
        {
            var codigo = Convert.ToBase64String(Encoding.UTF8.GetBytes("IRONBUG" + Guid.NewGuid()));
            lock (Codigos)
            {
                Codigos.Add(codigo, id);
            }
            return codigo;
        }

        public int Recuperar(string codigo)
        {
            codigo = codigo ?? "";
            // Restores the '+' characters that turn into spaces when a Base64 code passes through
            // URL decoding.
            codigo = codigo.Replace(' ', '+');
            lock (Codigos)
            {
                if (Codigos.ContainsKey(codigo))
                {
                    var id = Codigos[codigo];
                    // The code is removed on redemption, so each code works once. Unknown codes
                    // return 0.
                    Codigos.Remove(codigo);
                    return id;
                }
            }

            return 0;
        }
    }
}
