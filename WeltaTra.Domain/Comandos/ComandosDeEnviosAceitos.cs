/*
 * Updates a band DTO to reflect a command sent to it. The '#' characters are stripped and the
 * command is split on commas. The first field selects the change: IWBP17 clears mode and interval,
 * IWBP33 parses field 3 as ModoDeTrabalho, and IWBP86 or IWBP87 parse field 4 as the interval.
 * Other commands leave the DTO unchanged, and the same instance is returned.
 */
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Helpers;
using System;

namespace WeltaTra.Domain.Comandos
{
    public class ComandosDeEnviosAceitos
    {
        public static PulseiraDto GetDadosPulseira(string cmd, PulseiraDto pulseira)
        {
            // Example: "IWBP86,a,b,c,300#" splits into five fields and sets
            // IntervaloDeMonitoramento to 300. Fewer fields than the chosen branch reads throws
            // IndexOutOfRangeException.
            var comandoDesmembrado = cmd.Replace("#", "").Split(',');
            // Consulta modo de trabalho atual da pulseira 
            if (comandoDesmembrado[0] == "IWBP17")
            {
                pulseira.ModoDeTrabalho = null;
                pulseira.IntervaloDeMonitoramento = null;
            }
            // Configuração de modo de trablaho(normal, economia de energia e emergencia)
            else if (comandoDesmembrado[0] == "IWBP33")
            {
                var valor = comandoDesmembrado[3];
                pulseira.ModoDeTrabalho = valor.ParseEnum<ModoDeTrabalho>();
            }
            else if (comandoDesmembrado[0] == "IWBP86" || comandoDesmembrado[0] == "IWBP87")
            {
                pulseira.IntervaloDeMonitoramento = Convert.ToInt32(comandoDesmembrado[4]);
            }            

            return pulseira;
        }
    }
}
