/*
 * Migration that creates the Configuracao table, which holds BPM, temperature and ECG limit values
 * plus backup and data-deletion day counts, each row tied to an Idoso row through a foreign key.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationCriacaoDeConfiguracao : DbMigration
    {
        public override void Up()
        {
            // Only LimiteBpmMinimo is nullable and every other column is required. The IdIdoso
            // index is not unique, so the schema allows more than one row per Idoso.
            CreateTable(
                "dbo.Configuracao",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LimiteBpmMinimo = c.Int(),
                        LimiteBpmMaximo = c.Int(nullable: false),
                        LimiteTempMinimo = c.Int(nullable: false),
                        LimiteTempMaximo = c.Int(nullable: false),
                        LimiteEcgMinimo = c.Int(nullable: false),
                        LimiteEcgMaximo = c.Int(nullable: false),
                        DiasParaCriarBkp = c.Int(nullable: false),
                        DiasParaExcluirDados = c.Int(nullable: false),
                        IdIdoso = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Idoso", t => t.IdIdoso)
                .Index(t => t.IdIdoso);
            
        }
        
        public override void Down()
        {
            // The constraint is dropped first, then the index and the table, which is the reverse
            // of the order Up built them in.
            DropForeignKey("dbo.Configuracao", "IdIdoso", "dbo.Idoso");
            DropIndex("dbo.Configuracao", new[] { "IdIdoso" });
            DropTable("dbo.Configuracao");
        }
    }
}
