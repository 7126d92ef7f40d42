/*
 * Adds an integer ReverseCharge column to Invoice, CashTransaction and ReceivedOrder when it is
 * missing, without backfilling existing rows. The three ForceSyncFor attributes name the same
 * three tables.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019042600)]
	[ForceSyncFor("Invoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("ReceivedOrder", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("CashTransaction", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class AddReverseChargeFlagToDocuments_2019042600 : DatabaseMigrationBase
	{
		public override void Up()
		{
			AddColumnIfNotExists("Invoice", "ReverseCharge", "integer");
			AddColumnIfNotExists("CashTransaction", "ReverseCharge", "integer");
			AddColumnIfNotExists("ReceivedOrder", "ReverseCharge", "integer");
		}
	}
}
