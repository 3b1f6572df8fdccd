/*
 * Shared message texts for smartwatch command exchanges: acknowledgement, end-of-log marker, and
 * server connect and disconnect notices.
 */
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;

namespace WeltaTra.Domain.Comandos
{
    public class ComandoEnvioMensagem
    {
        public static string MSG_RETORNO_SMARTWATCH = "Comando recebido do smartwatch com sucesso";
        public static string MSG_FIM_LOG = "FimLog";
        public static string MSG_SERVIDOR_CONECTADO = "Servidor conectado";
        public static string MSG_SERVIDOR_DESCONECTADO = "Servidor desconectado";
    }
}
