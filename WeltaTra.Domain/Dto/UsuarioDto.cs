/*
 * Base user shape with id, name, document, email and deleted flag; the create variant adds a
 * password.
 */
namespace WeltaTra.Domain.Dto
{
    public class UsuarioDto
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Documento { get; set; }
        public string Email { get; set; }
        public bool Excluido { get; set; } 
    }

    public class UsuarioCreateDto: UsuarioDto
    {
        public string Senha { get; set; }
    }
}
