/*
 * User types. Declaration order differs from the numbers, and Cliente is 0, the default value.
 */
namespace WeltaTra.Domain.Models
{
    public enum TipoUsuario
    {
        Empresa = 2,

        Administrador = 1,

        Cliente = 0
    }
}
