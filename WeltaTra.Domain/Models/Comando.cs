/*
 * Stored pair of a request text and a command text.
 */
namespace WeltaTra.Domain.Models
{
    public class Comando
    {
        public int Id { get; set; }

        public string Resquest { get; set; }

        public string Command { get; set; }
    }
}
