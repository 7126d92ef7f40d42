/*
 * Creates WarehouseRight with an index on UserCompanyRightsGuid and adds IsAdmin to
 * UserCompanyRights. It also adds RootWarehouseDivisionGuid and WarehouseDivisionGuid columns to
 * ItemTemplate and indexes both. Every step goes through an IfNotExists call, and nothing is
 * backfilled.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[ForceSyncFor("ItemTemplate", EntitySyncTypeEnum.DownloadChangedEntities)]
	[DatabaseMigration(2019031100)]
	public class CreateWarehouseRightTableAndAddWarehouseInfoColumnsToItemTemplate_2019031100 : DatabaseMigrationBase
	{
		/// <summary>
		/// Each row pairs a UserCompanyRightsGuid with a WarehouseDivisionGuid under its own Guid
		/// primary key.
		/// </summary>
		private const string WarehouseRightTableCreateScript =
			"CREATE TABLE \"WarehouseRight\" (\r\n\"UserCompanyRightsGuid\" varchar(36) ,\r\n\"WarehouseDivisionGuid\" varchar(36) ,\r\n\"Guid\" varchar(36) primary key not null )";

		public override void Up()
		{
			CreateTableIfNotExists("WarehouseRight", WarehouseRightTableCreateScript);
			CreateIndexIfNotExists("WarehouseRight", "UserCompanyRightsGuid", false);

			AddColumnIfNotExists("UserCompanyRights", "IsAdmin", "integer");

			AddColumnIfNotExists("ItemTemplate", "RootWarehouseDivisionGuid", "varchar(36)");
			AddColumnIfNotExists("ItemTemplate", "WarehouseDivisionGuid", "varchar(36)");
			CreateIndexIfNotExists("ItemTemplate", "RootWarehouseDivisionGuid", false);
			CreateIndexIfNotExists("ItemTemplate", "WarehouseDivisionGuid", false);
		}
	}
}
