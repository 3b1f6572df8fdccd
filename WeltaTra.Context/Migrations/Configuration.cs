/*
 * Sets up Entity Framework migrations for WeltaTraContext against a fixed SQL Server database,
 * applying only explicit migration classes and seeding no data.
 */
namespace WeltaTra.Context.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<WeltaTraContext>
    {
        public Configuration()
        {
            // With this off, model changes that lack a migration class are not applied to the
            // database.
            AutomaticMigrationsEnabled = false;
            TargetDatabase = new System.Data.Entity.Infrastructure.DbConnectionInfo("Server=(local);Initial Catalog=cuideme_hm;Persist Security Info=True;User ID=app_user;Password=<password>;MultipleActiveResultSets=True;", "System.Data.SqlClient");
        }

        protected override void Seed(WeltaTraContext context)
        {

        }
    }
}
