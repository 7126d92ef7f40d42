
/*
 * Deletes every Storage row through DeleteRecords, which gets the table name along with the
 * statement. Storage is tagged with ForceSyncFor using DownloadChangedEntities.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021032500)]
	[ForceSyncFor("Storage", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class DeleteStorages_2021032500 : DatabaseMigrationBase
	{
		public override void Up()
		{
			DeleteRecords("Storage", "DELETE FROM Storage");
		}
	}
}
