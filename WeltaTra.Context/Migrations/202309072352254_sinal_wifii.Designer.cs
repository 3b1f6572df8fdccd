namespace WeltaTra.Context.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class sinal_wifii : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(sinal_wifii));
        
        string IMigrationMetadata.Id
        {
            get { return "202309072352254_sinal_wifii"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
