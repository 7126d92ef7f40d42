/*
 * Adds an integer IsDocumentSynchronizationToPhEnabled column to Company and five document tables
 * and sets it to 1 on every existing row. The ForceSyncFor attributes cover CompanySettings and
 * the same five document tables.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019072300)]
	[ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
	[ForceSyncFor("Invoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("AdvanceInvoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("ReceivedOrder", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("CashTransaction", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("SaleVoucher", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class CreateColumnIsDocumentSynchronizationToPhEnabled_2019072300 : DatabaseMigrationBase
	{
		public override void Up()
		{
			AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue("Company");
			AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue("Invoice");
			AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue("AdvanceInvoice");
			AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue("ReceivedOrder");
			AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue("CashTransaction");
			AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue("SaleVoucher");
		}

		/// <summary>
		/// Returns early when the column already exists, so the UPDATE to 1 runs once per table and
		/// never resets values changed later. Tables are handled one by one, so a database where
		/// some tables already have the column still gets the rest.
		/// </summary>
		private void AddIsDocumentSynchronizationToPhEnabledIfNotExistsAndSetDefaultValue(string tableName)
		{
			if (ContainsColumn(tableName, "IsDocumentSynchronizationToPhEnabled"))
			{
				return;
			}

			AddColumn(tableName, "IsDocumentSynchronizationToPhEnabled", "integer");

			Connection.Execute($"UPDATE {tableName} SET IsDocumentSynchronizationToPhEnabled = 1");
		}
	}
}
