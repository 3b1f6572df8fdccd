/*
 * Creates the ServerLog table, whose rows each hold an identity key, a required controller string
 * of up to 4000 characters and a required timestamp; Down drops the table.
 */
namespace WeltaTra.Context.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ServerLog : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ServerLog",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Controller = c.String(nullable: false, maxLength: 4000),
                        TimeStamp = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            DropTable("dbo.ServerLog");
        }
    }
}
