/*
 * Entity Framework migration that adds a nullable update timestamp to Pulseira and removes the
 * DadosValidos flag from Localizacao; Down reverses both.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationAtualizacaoNaPulseira : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Pulseira", "DataDeAtualizacao", c => c.DateTime());
            DropColumn("dbo.Localizacao", "DadosValidos");
        }
        
        public override void Down()
        {
            // The column comes back as a non-nullable Boolean, but the values dropped by Up are
            // not recovered.
            AddColumn("dbo.Localizacao", "DadosValidos", c => c.Boolean(nullable: false));
            DropColumn("dbo.Pulseira", "DataDeAtualizacao");
        }
    }
}
