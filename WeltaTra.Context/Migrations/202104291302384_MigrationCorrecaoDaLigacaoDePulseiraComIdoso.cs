/*
 * Up makes Pulseira.IdIdoso nullable again but keeps its foreign key to Idoso, and Down makes it
 * required once more.
 */
namespace WeltaTra.Context.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MigrationCorrecaoDaLigacaoDePulseiraComIdoso : DbMigration
    {
        public override void Up()
        {
            // SQL Server won't alter a column an index depends on, so the index is dropped and
            // then rebuilt around the change.
            DropIndex("dbo.Pulseira", new[] { "IdIdoso" });
            AlterColumn("dbo.Pulseira", "IdIdoso", c => c.Int());
            CreateIndex("dbo.Pulseira", "IdIdoso");
        }
        
        public override void Down()
        {
            DropIndex("dbo.Pulseira", new[] { "IdIdoso" });
            // This fails if any pulseira has a null IdIdoso.
            AlterColumn("dbo.Pulseira", "IdIdoso", c => c.Int(nullable: false));
            CreateIndex("dbo.Pulseira", "IdIdoso");
        }
    }
}
