/*
 * Up adds a Telefone column to dbo.Pulseira and Down drops it again, together with any numbers
 * stored in it.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationDoNumeroDeTelefoneNaPulseira : DbMigration
    {
        public override void Up()
        {
            // With unicode false and maxLength 15 this is a nullable varchar(15).
            AddColumn("dbo.Pulseira", "Telefone", c => c.String(maxLength: 15, unicode: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Pulseira", "Telefone");
        }
    }
}
