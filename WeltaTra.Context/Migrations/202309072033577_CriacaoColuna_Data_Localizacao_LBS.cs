/*
 * Adds a nullable DataAparelho timestamp to both Localizacao and LocalizacaoLBS; Down drops the
 * two columns in reverse order.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CriacaoColuna_Data_Localizacao_LBS : DbMigration
    {
        public override void Up()
        {
            // Nullable, so existing rows get null and no default value is needed.
            AddColumn("dbo.Localizacao", "DataAparelho", c => c.DateTime());
            AddColumn("dbo.LocalizacaoLBS", "DataAparelho", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.LocalizacaoLBS", "DataAparelho");
            DropColumn("dbo.Localizacao", "DataAparelho");
        }
    }
}
