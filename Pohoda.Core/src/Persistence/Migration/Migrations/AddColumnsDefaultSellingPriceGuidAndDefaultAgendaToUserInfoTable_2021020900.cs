
/*
 * Adds DefaultSellingPriceGuid, sized for a guid string, and an integer DefaultAgenda to UserInfo,
 * each only when that column is missing.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021020900)]
	public class AddColumnsDefaultSellingPriceGuidAndDefaultAgendaToUserInfoTable_2021020900 : DatabaseMigrationBase
	{
		public override void Up()
		{
			// Both columns start as NULL for existing users.
			AddColumnIfNotExists("UserInfo", "DefaultSellingPriceGuid", "varchar(36)");
			AddColumnIfNotExists("UserInfo", "DefaultAgenda", "integer");
		}
	}
}
