/*
 * In-memory, process-wide store of command DTOs grouped by IpPort: Append adds, Get merges a key's
 * messages and Remove drops the key.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using WeltaTra.Domain.Dto;

namespace WeltaTra.WebApi.Models
{
    public static class LogEnviarComando
    {
        private static readonly ConcurrentDictionary<string, List<EnviarComandoDto>> Logs = new ConcurrentDictionary<string, List<EnviarComandoDto>>();

        public static void Append(string ipPort, EnviarComandoDto dto)
        {
            // GetOrAdd may call the factory twice under a race but stores one list; the lock
            // guards that List, which is not thread-safe.
            var log = Logs.GetOrAdd(ipPort, _ => new List<EnviarComandoDto>());
            lock (log)
            {
                log.Add(dto);
            }
        }

        public static EnviarComandoDto Get(string ipPort)
        {
            if (!Logs.TryGetValue(ipPort, out var log))
            {
                return null;
            }

            lock (log)
            {
                // Messages a and b come back joined by a newline; Comando stays null.
                return new EnviarComandoDto { IpPort = ipPort, Message = string.Join("\n", log.Select(q => q.Message)) };
            }
        }

        public static void Remove(string ipPort)
        {
            Logs.TryRemove(ipPort, out _);
        }
    }
}
