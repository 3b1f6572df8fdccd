namespace WeltaTra.Context.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationAlteracaoDaDataDeNascimentoDoIdoso : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationAlteracaoDaDataDeNascimentoDoIdoso));
        
        string IMigrationMetadata.Id
        {
            get { return "202107161141278_MigrationAlteracaoDaDataDeNascimentoDoIdoso"; }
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
            AlterColumn("dbo.Idoso", "DataDeNascimento", c => c.DateTime(nullable: false, storeType: "date"));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Idoso", "DataDeNascimento", c => c.DateTime(nullable: false));
        }
    }
}
