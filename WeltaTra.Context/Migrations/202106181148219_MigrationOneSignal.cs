/*
 * Migration that creates the Notificacao table, linked to Idoso by an indexed foreign key, and
 * adds a required PlayerId string to Cliente; Down removes the key, index, column and table.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationOneSignal : DbMigration
    {
        public override void Up()
        {
            // Tipo is stored as a plain int and DescricaoDoErro as a required string, so every
            // notification row must carry a description.
            CreateTable(
                "dbo.Notificacao",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdIdoso = c.Int(nullable: false),
                        DataEHora = c.DateTime(nullable: false),
                        Tipo = c.Int(nullable: false),
                        DescricaoDoErro = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Idoso", t => t.IdIdoso)
                .Index(t => t.IdIdoso);
            
            AddColumn("dbo.Cliente", "PlayerId", c => c.String(nullable: false));
        }
        
        public override void Down()
        {
            // The foreign key has to go before its index and the Notificacao table can be dropped.
            DropForeignKey("dbo.Notificacao", "IdIdoso", "dbo.Idoso");
            DropIndex("dbo.Notificacao", new[] { "IdIdoso" });
            DropColumn("dbo.Cliente", "PlayerId");
            DropTable("dbo.Notificacao");
        }
    }
}
