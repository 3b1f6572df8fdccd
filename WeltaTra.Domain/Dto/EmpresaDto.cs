/*
 * Company user shapes that reuse the base user DTOs unchanged.
 */
namespace WeltaTra.Domain.Dto
{
    public class EmpresaDto : UsuarioDto
    {
    }

    public class EmpresaCreateDto : UsuarioCreateDto
    {
    }
}
