/*
 * Up turns Pulseira.IdIdoso into a required, indexed foreign key to Idoso.Id, and Down undoes
 * those steps in reverse order.
 */
namespace WeltaTra.Context.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MigrationLigacaoComIdoso : DbMigration
    {
        public override void Up()
        {
            // Any Pulseira row whose IdIdoso is null makes this alter fail.
            AlterColumn("dbo.Pulseira", "IdIdoso", c => c.Int(nullable: false));
            CreateIndex("dbo.Pulseira", "IdIdoso");
            AddForeignKey("dbo.Pulseira", "IdIdoso", "dbo.Idoso", "Id");
        }
        
        public override void Down()
        {
            // The key is removed first, then the index, and only then the column.
            DropForeignKey("dbo.Pulseira", "IdIdoso", "dbo.Idoso");
            DropIndex("dbo.Pulseira", new[] { "IdIdoso" });
            AlterColumn("dbo.Pulseira", "IdIdoso", c => c.Int());
        }
    }
}
