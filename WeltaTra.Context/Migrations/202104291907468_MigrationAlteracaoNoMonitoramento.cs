/*
 * Up makes the five readings in dbo.Monitoramento nullable, so a record can leave out any of them.
 * Down makes each one required again, in reverse order.
 */
namespace WeltaTra.Context.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MigrationAlteracaoNoMonitoramento : DbMigration
    {
        public override void Up()
        {
            // Only nullability changes here, and every column stays an int.
            AlterColumn("dbo.Monitoramento", "FrequenciaCardiaca", c => c.Int());
            AlterColumn("dbo.Monitoramento", "Sistolica", c => c.Int());
            AlterColumn("dbo.Monitoramento", "Diastolica", c => c.Int());
            AlterColumn("dbo.Monitoramento", "Saturacao", c => c.Int());
            AlterColumn("dbo.Monitoramento", "AcucarNoSangue", c => c.Int());
        }
        
        public override void Down()
        {
            // Any row with a null in the column being altered makes that alter fail, so missing
            // readings must be filled in or removed before rolling back.
            AlterColumn("dbo.Monitoramento", "AcucarNoSangue", c => c.Int(nullable: false));
            AlterColumn("dbo.Monitoramento", "Saturacao", c => c.Int(nullable: false));
            AlterColumn("dbo.Monitoramento", "Diastolica", c => c.Int(nullable: false));
            AlterColumn("dbo.Monitoramento", "Sistolica", c => c.Int(nullable: false));
            AlterColumn("dbo.Monitoramento", "FrequenciaCardiaca", c => c.Int(nullable: false));
        }
    }
}
