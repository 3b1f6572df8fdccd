/*
 * Command payload; LogEnviarComando keeps these per IpPort and joins their Message texts.
 */
namespace WeltaTra.Domain.Dto
{
    public class EnviarComandoDto
    {
        public string Comando { get; set; }

        public string IpPort { get; set; }

        public string Message { get; set; }
    }
}
