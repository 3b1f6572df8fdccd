/*
 * Creates LocalizacaoLBS, whose rows each carry a required date and four required address strings
 * and point to an Idoso row through IdIdoso; Down removes it.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CreateLocalizacaoLBS : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.LocalizacaoLBS",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdIdoso = c.Int(nullable: false),
                        Data = c.DateTime(nullable: false),
                        Rua = c.String(nullable: false),
                        Bairro = c.String(nullable: false),
                        Cidade = c.String(nullable: false),
                        Estado = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Idoso", t => t.IdIdoso)
                .Index(t => t.IdIdoso);
            
        }
        
        public override void Down()
        {
            // Steps run in the reverse of Up: constraint first, then index, then table.
            DropForeignKey("dbo.LocalizacaoLBS", "IdIdoso", "dbo.Idoso");
            DropIndex("dbo.LocalizacaoLBS", new[] { "IdIdoso" });
            DropTable("dbo.LocalizacaoLBS");
        }
    }
}
