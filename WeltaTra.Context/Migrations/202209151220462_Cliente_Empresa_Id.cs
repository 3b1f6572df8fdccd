/*
 * Makes Cliente.Empresa_Id nullable, so client rows may lack that value; Down reverses the change.
 */
namespace WeltaTra.Context.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Cliente_Empresa_Id : DbMigration
    {
        public override void Up()
        {
            // The index is dropped first and rebuilt after, because SQL Server refuses to alter a
            // column that an index covers.
            DropIndex("dbo.Cliente", new[] { "Empresa_Id" });
            AlterColumn("dbo.Cliente", "Empresa_Id", c => c.Int());
            CreateIndex("dbo.Cliente", "Empresa_Id");
        }
        
        public override void Down()
        {
            DropIndex("dbo.Cliente", new[] { "Empresa_Id" });
            // Restoring NOT NULL fails if any Cliente row still holds a null Empresa_Id.
            AlterColumn("dbo.Cliente", "Empresa_Id", c => c.Int(nullable: false));
            CreateIndex("dbo.Cliente", "Empresa_Id");
        }
    }
}
