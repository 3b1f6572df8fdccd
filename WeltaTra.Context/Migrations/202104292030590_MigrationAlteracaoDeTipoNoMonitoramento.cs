/*
 * Up changes AcucarNoSangue from int to decimal(18,2), and Down changes it back to int.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MigrationAlteracaoDeTipoNoMonitoramento : DbMigration
    {
        public override void Up()
        {
            // Scale 2 keeps two decimal places, so 98.5 is stored as 98.50. The column stays
            // nullable.
            AlterColumn("dbo.Monitoramento", "AcucarNoSangue", c => c.Decimal(precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // An int can't hold fractions, so values like 98.50 lose their decimal part.
            AlterColumn("dbo.Monitoramento", "AcucarNoSangue", c => c.Int());
        }
    }
}
