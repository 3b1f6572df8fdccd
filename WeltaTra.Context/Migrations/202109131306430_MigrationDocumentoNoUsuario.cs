namespace WeltaTra.Context.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationDocumentoNoUsuario : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationDocumentoNoUsuario));
        
        string IMigrationMetadata.Id
        {
            get { return "202109131306430_MigrationDocumentoNoUsuario"; }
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
            AddColumn("dbo.Usuario", "Documento", c => c.String(unicode: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Usuario", "Documento");
        }
    }
}
