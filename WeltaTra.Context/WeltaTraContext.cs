/*
 * Entity Framework context that maps the domain models to singular-named tables in the dbo schema
 * and is the store the domain services share through IWeltaTraContext. It also opens explicit
 * transactions and detaches every tracked entity, so later reads on the same context do not return
 * cached instances.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;

namespace WeltaTra.Context
{
    public class WeltaTraContext : DbContext, IWeltaTraContext
    {
        /// <summary>
        /// The name= form makes Entity Framework require a connection string called WeltaTraContext
        /// in the config and throw if it is absent, rather than fall back to a conventional
        /// database.
        /// </summary>
        public WeltaTraContext() : base("name=WeltaTraContext")
        {
        }

        public DbSet<Pulseira> Pulseiras { get; set; }

        public DbSet<Alarme> Alarmes { get; set; }

        public DbSet<Monitoramento> Monitoramentos { get; set; }

        public DbSet<Localizacao> Localizacoes { get; set; }

        public DbSet<LocalizacaoLBS> LocalizacoesLBS { get; set; }

        public DbSet<Usuario> Usuarios { get; set; }

        public DbSet<Cliente> Clientes { get; set; }

        public DbSet<Empresa> Empresas { get; set; }

        public DbSet<Idoso> Idosos { get; set; }

        public DbSet<Configuracao> Configuracoes { get; set; }

        public DbSet<Notificacao> Notificacoes { get; set; }

        public DbSet<ServerLog> ServerLogs { get; set; }

        public DbSet<Comando> Comandos { get; set; }

        public void EntityStateDetachedAll()
        {
            foreach (var entrada in ChangeTracker.Entries().ToList())
            {
                entrada.State = EntityState.Detached;
            }
        }

        public DbContextTransaction BeginTransaction()
        {
            return Database.BeginTransaction();
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.HasDefaultSchema("dbo");
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // Cliente inherits Usuario, so its own table holds only its extra columns, joined to
            // the Usuario row by Id.
            modelBuilder.Entity<Cliente>().ToTable("Cliente");
            modelBuilder.Entity<Cliente>().HasOptional(q => q.Empresa).WithMany(q => q.Clientes).HasForeignKey(q => q.Empresa_Id);
            modelBuilder.Entity<Idoso>().HasRequired(q => q.Cliente).WithMany(q => q.Idosos).HasForeignKey(q => q.IdCliente);
            modelBuilder.Entity<Pulseira>().HasOptional(q => q.Idoso).WithMany(q => q.Pulseiras).HasForeignKey(q => q.IdIdoso);
            // Idoso keeps no collection of readings; each reading must name an existing elderly
            // person.
            modelBuilder.Entity<Monitoramento>().HasRequired(q => q.Idoso).WithMany().HasForeignKey(q => q.IdIdoso);
            modelBuilder.Entity<Notificacao>().HasRequired(q => q.Idoso).WithMany().HasForeignKey(q => q.IdIdoso);
        }
    }
}
