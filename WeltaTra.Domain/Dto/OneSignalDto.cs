/*
 * Push message request that pairs a recipient player id with message text.
 */
namespace WeltaTra.Domain.Dto
{
    public class OneSignalDto
    {
        public string PlayerId { get; set; }
        public string Mensagem { get; set; }
    }
}
