// Stand-in for SQL Server and its EF6 provider, which this machine can't have: an EF6 DbProviderServices for
// invariant "Npgsql". EF6's own SqlProviderServices (manifest token "2008") writes the SQL; the T-SQL-only forms
// that WeltaTra's statements contain are rewritten for PostgreSQL 15, and Npgsql runs them on schema.sql.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using System.Text.RegularExpressions;
using Npgsql;

namespace WeltaTra.Stubs
{
    public class ConfiguracaoNpgsql : DbConfiguration
    {
        public ConfiguracaoNpgsql()
        {
            SetProviderFactory("Npgsql", NpgsqlFactory.Instance);
            SetProviderServices("Npgsql", new ServicosNpgsql());
        }
    }

    public class ServicosNpgsql : DbProviderServices
    {
        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var comandoSql = SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            var comando = new NpgsqlCommand(Reescrever(comandoSql.CommandText));
            foreach (DbParameter parametro in comandoSql.Parameters)
            {
                comando.Parameters.Add(new NpgsqlParameter(parametro.ParameterName, parametro.Value) { DbType = parametro.DbType });
            }

            return new DefinicaoNpgsql(comando);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // Always "2008", without opening the connection, where EF6's SqlProviderServices reads
            // the server version to choose the token.
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        private static string Reescrever(string sql)
        {
            sql = Regex.Replace(sql, @"\[([^\]]*)\]", "\"$1\"");
            sql = Regex.Replace(sql, @"cast\(1 as bit\)", "TRUE");
            sql = Regex.Replace(sql, @"cast\(0 as bit\)", "FALSE");
            sql = Regex.Replace(sql, @"^INSERT ", "INSERT INTO ");
            sql = Regex.Replace(sql, @"^DELETE ", "DELETE FROM ");
            sql = Regex.Replace(sql, @"\s+SELECT (\S+)\s+FROM \S+\s+WHERE @@ROWCOUNT > 0 AND \S+ = scope_identity\(\)\s*$", " RETURNING $1");

            Match topo;
            // Each TOP (n) becomes a LIMIT n placed where that SELECT's scope ends, so "(SELECT
            // TOP (1) a FROM t) AS x" becomes "(SELECT a FROM t LIMIT 1) AS x"; the loop repeats
            // until no TOP remains.
            while ((topo = Regex.Match(sql, @"SELECT TOP \(([^)]+)\) ")).Success)
            {
                var fim = FimDoEscopo(sql, topo.Index + topo.Length);
                sql = sql.Substring(0, topo.Index) + "SELECT " + sql.Substring(topo.Index + topo.Length, fim - topo.Index - topo.Length)
                      + " LIMIT " + topo.Groups[1].Value + sql.Substring(fim);
            }

            return sql;
        }

        private class DefinicaoNpgsql : DbCommandDefinition
        {
            private readonly NpgsqlCommand _prototipo;

            public DefinicaoNpgsql(NpgsqlCommand prototipo)
            {
                _prototipo = prototipo;
            }

            public override DbCommand CreateCommand()
            {
                return _prototipo.Clone();
            }
        }

        // The index of the parenthesis that closes the scope which begins at inicio, or the end of the statement.
        private static int FimDoEscopo(string sql, int inicio)
        {
            var profundidade = 0;
            for (var i = inicio; i < sql.Length; i++)
            {
                if (sql[i] == '(')
                {
                    profundidade++;
                }
                else if (sql[i] == ')' && profundidade-- == 0)
                {
                    return i;
                }
            }

            return sql.Length;
        }
    }
}
