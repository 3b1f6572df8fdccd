/*
 * Creates the Comando table, which pairs a required Resquest string of up to 120 characters with a
 * required Command string of up to 2000; Down drops it.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CadastroComandos : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Comando",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Resquest = c.String(nullable: false, maxLength: 120),
                        Command = c.String(nullable: false, maxLength: 2000),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Comando");
        }
    }
}
