/*
 * Holds an encoded connection string and converts it to and from plain text with Converter, using
 * the static key CHAVE.
 */
namespace WeltaTra.Domain.Helpers
{
    public class Settings
    {
        public static string CHAVE = "<CONNECTION_STRING_KEY>";
        private readonly string _connectionString;

        public Settings(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns null when the stored text is not valid Base64, was encoded with another key, or
        /// fails to parse.
        /// </summary>
        public string GetStringConnectionDescriptografada => Converter.Decrypt(_connectionString, CHAVE);

        public static string GerarStringConexaoCriptografada(string server, string banco, string usuario, string senha)
        {

            // Builds a SQL Server style connection string with MultipleActiveResultSets turned on,
            // then encodes it with CHAVE.
            return Converter.Encrypt($"Server={server};" +
                                                $"Initial Catalog={banco};" +
                                                "Persist Security Info=True;" +
                                                $"User ID={usuario};" +
                                                $"Password={senha};" +
                                                "MultipleActiveResultSets=True;", CHAVE);
        }

        public string GetStringConnectionCriptografada => Converter.Encrypt(_connectionString, CHAVE);

    }
}
