/*
 * Adds the SinalWifi column to dbo.Pulseira on upgrade and drops it again on rollback.
 */
namespace WeltaTra.Context.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class sinal_wifii : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so existing rows receive null.
            AddColumn("dbo.Pulseira", "SinalWifi", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Pulseira", "SinalWifi");
        }
    }
}
