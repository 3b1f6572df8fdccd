/*
 * Migration that adds a required date-only birth date to Cliente in three steps, so that existing
 * rows can meet the NOT NULL rule.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationDaDataDeNascimentoNoCliente : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Cliente", "DataDeNascimento", c => c.DateTime(nullable: true, storeType: "date"));
            // Fills existing rows with the server's current date, because otherwise the next
            // AlterColumn would fail on their NULL values.
            Sql("UPDATE dbo.Cliente SET DataDeNascimento = GETDATE()");
            AlterColumn("dbo.Cliente", "DataDeNascimento", c => c.DateTime(nullable: false, storeType: "date"));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Cliente", "DataDeNascimento");
        }
    }
}
