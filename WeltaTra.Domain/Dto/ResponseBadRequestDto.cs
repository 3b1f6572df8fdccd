/*
 * Error body that carries a single message for bad-request responses.
 */
namespace WeltaTra.Domain.Dto
{
    public class ResponseBadRequestDto
    {
        public string Message { get; set; }
    }
}
