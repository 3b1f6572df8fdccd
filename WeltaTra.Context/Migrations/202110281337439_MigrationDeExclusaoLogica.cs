namespace WeltaTra.Context.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationDeExclusaoLogica : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationDeExclusaoLogica));
        
        string IMigrationMetadata.Id
        {
            get { return "202110281337439_MigrationDeExclusaoLogica"; }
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
            AddColumn("dbo.Usuario", "Excluido", c => c.Boolean(nullable: false));
            AddColumn("dbo.Pulseira", "Excluido", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Pulseira", "Excluido");
            DropColumn("dbo.Usuario", "Excluido");
        }
    }
}
