namespace WeltaTra.Context.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MigrationAtualizacaoDaPulseira : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MigrationAtualizacaoDaPulseira));
        
        string IMigrationMetadata.Id
        {
            get { return "202108021747054_MigrationAtualizacaoDaPulseira"; }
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
            AddColumn("dbo.Pulseira", "ModoDeTrabalho", c => c.Int());
            AddColumn("dbo.Pulseira", "IntervaloDeMonitoramento", c => c.Int());
            DropColumn("dbo.Pulseira", "QuantidadeDeSatelite");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Pulseira", "QuantidadeDeSatelite", c => c.Int(nullable: false));
            DropColumn("dbo.Pulseira", "IntervaloDeMonitoramento");
            DropColumn("dbo.Pulseira", "ModoDeTrabalho");
        }
    }
}
