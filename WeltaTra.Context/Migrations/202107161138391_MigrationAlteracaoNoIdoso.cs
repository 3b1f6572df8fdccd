namespace WeltaTra.Context.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationAlteracaoNoIdoso : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationAlteracaoNoIdoso));
        
        string IMigrationMetadata.Id
        {
            get { return "202107161138391_MigrationAlteracaoNoIdoso"; }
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
            AddColumn("dbo.Idoso", "GrauDeParentesco", c => c.String(unicode: false));
            AddColumn("dbo.Idoso", "DataDeNascimento", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Idoso", "DataDeNascimento");
            DropColumn("dbo.Idoso", "GrauDeParentesco");
        }
    }
}
