/*
 * Adds integer WarrantyLength and WarrantyUnit columns to four document-item tables, each only if
 * missing, and marks the Invoice, IssueSlip, SaleVoucher and DocumentTemplate agendas for a forced
 * DownloadChangedEntities sync.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021040800)]
	[ForceSyncFor("Invoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("IssueSlip", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("SaleVoucher", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("DocumentTemplate", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class AddWarrantyColumnsToDocumentItemWithWarrantySupport_2021040800 : DatabaseMigrationBase
	{
		/// <summary>
		/// The same four tables as the expiration list in the registration-number migration; adding
		/// a name here gives that table both warranty columns.
		/// </summary>
		private readonly List<string> documentItemWithWarrantySupportNames = new List<string>()
		{
			"InvoiceItem",
			"IssueSlipItem",
			"SaleVoucherItem",
			"DocumentTemplateItem",
		};

		public override void Up()
		{
			foreach (var tableName in documentItemWithWarrantySupportNames)
			{
				AddWarrantyColumns(tableName);
			}
		}

		private void AddWarrantyColumns(string tableName)
		{
			AddColumnIfNotExists(tableName, "WarrantyLength", "integer");
			AddColumnIfNotExists(tableName, "WarrantyUnit", "integer");
		}
	}
}
