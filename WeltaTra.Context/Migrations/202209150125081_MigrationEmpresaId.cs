namespace WeltaTra.Context.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationEmpresaId : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationEmpresaId));
        
        string IMigrationMetadata.Id
        {
            get { return "202209150125081_MigrationEmpresaId"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropIndex("dbo.Cliente", new[] { "Empresa_Id" });
            AlterColumn("dbo.Cliente", "Empresa_Id", c => c.Int(nullable: true));
            CreateIndex("dbo.Cliente", "Empresa_Id");
        }
        
        public override void Down()
        {
            DropIndex("dbo.Cliente", new[] { "Empresa_Id" });
            AlterColumn("dbo.Cliente", "Empresa_Id", c => c.Int());
            CreateIndex("dbo.Cliente", "Empresa_Id");
        }
    }
}
