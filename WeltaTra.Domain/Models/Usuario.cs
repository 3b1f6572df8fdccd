/*
 * Base account of Cliente and Empresa, matched by AutenticacaoBasica on Email and Senha and
 * skipped when Excluido is set.
 */
namespace WeltaTra.Domain.Models
{
    public class Usuario
    {
        public int Id { get; set; }

        public string Nome { get; set; }

        public string Email { get; set; }

        public string Senha { get; set; }

        public string Documento { get; set; }

        public bool Excluido { get; set; }

        public TipoUsuario Master { get; set; }
    }
}
