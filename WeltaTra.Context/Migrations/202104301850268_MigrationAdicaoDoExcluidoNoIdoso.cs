/*
 * Up adds a required Excluido flag to dbo.Idoso, and Down drops it along with its values.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationAdicaoDoExcluidoNoIdoso : DbMigration
    {
        public override void Up()
        {
            // Because it isn't nullable, every row must hold true or false.
            AddColumn("dbo.Idoso", "Excluido", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Idoso", "Excluido");
        }
    }
}
