/*
 * Static, writable strings: the system name and version, plus a user, a password and a login link
 * for an external service.
 */
namespace WeltaTra.Domain.Helpers
{
    public static class Constantes
    {
        public static string NOME_SISTEMA = "WeltaTra.Care";
        public static string VERSAO_SISTEMA = "1.25.1";
        public static string user = "contato@mail.example";
        public static string passward = "<OPENCELLID_PASSWORD>";
        public static string link = "https://my.opencellid.org/dashboard/login?ref=opencellid"; 
    }
}
