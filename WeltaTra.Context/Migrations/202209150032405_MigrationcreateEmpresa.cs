namespace WeltaTra.Context.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationcreateEmpresa : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationcreateEmpresa));
        
        string IMigrationMetadata.Id
        {
            get { return "202209150032405_MigrationcreateEmpresa"; }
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
            AddColumn("dbo.Cliente", "Empresa_Id", c => c.Int());
            AddColumn("dbo.Usuario", "Discriminator", c => c.String(maxLength: 128));
            CreateIndex("dbo.Cliente", "Empresa_Id");
            AddForeignKey("dbo.Cliente", "Empresa_Id", "dbo.Usuario", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Cliente", "Empresa_Id", "dbo.Usuario");
            DropIndex("dbo.Cliente", new[] { "Empresa_Id" });
            DropColumn("dbo.Usuario", "Discriminator");
            DropColumn("dbo.Cliente", "Empresa_Id");
        }
    }
}
