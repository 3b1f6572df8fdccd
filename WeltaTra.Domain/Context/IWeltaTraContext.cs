/*
 * Entity Framework data-access abstraction shared by the save services. It exposes one DbSet per
 * entity, synchronous and asynchronous saves, and BeginTransaction, whose transaction callers must
 * Commit. EntityStateDetachedAll is called after each save workflow so the shared context stops
 * tracking the saved entities.
 */
using WeltaTra.Domain.Models;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Threading.Tasks;

namespace WeltaTra.Domain.Context
{
    public interface IWeltaTraContext
    {
        DbSet<Pulseira> Pulseiras { get; set; }

        DbSet<Alarme> Alarmes { get; set; }

        DbSet<Monitoramento> Monitoramentos { get; set; }

        DbSet<Localizacao> Localizacoes { get; set; }

        DbSet<LocalizacaoLBS> LocalizacoesLBS { get;  set; }

        DbSet<Usuario> Usuarios { get; set; }

        DbSet<Cliente> Clientes { get; set; }

        DbSet<Empresa> Empresas { get; set; }

        DbSet<Idoso> Idosos { get; set; }

        DbSet<Configuracao> Configuracoes { get; set; }

        DbSet<Notificacao> Notificacoes { set; get; }

        DbSet<ServerLog> ServerLogs { get; set; }

        DbSet<Comando> Comandos { get; set; }

        int SaveChanges();

        Task<int> SaveChangesAsync();

        void EntityStateDetachedAll();

        DbContextTransaction BeginTransaction();
    }
}
