/*
 * Adds a varchar(36) RegistrationNumberGuid column to six document-item tables and, for four of
 * them, also a bigint ExpirationDate column, each only if missing. The ForceSyncFor attributes
 * mark the six matching document agendas for a forced DownloadChangedEntities sync. Up walks both
 * table lists, and the expiration helper reuses the plain helper, so every listed table ends up
 * with RegistrationNumberGuid.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021041300)]
	[ForceSyncFor("Invoice", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("IssueSlip", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("SaleVoucher", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("CashTransaction", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("ReceivedOrder", EntitySyncTypeEnum.DownloadChangedEntities)]
	[ForceSyncFor("DocumentTemplate", EntitySyncTypeEnum.DownloadChangedEntities)]
	public class AddRegistrationNumberColumnsToDocumentItemWithRegistrationNumberSupport_2021041300 : DatabaseMigrationBase
	{
		private const string RegistrationNumberGuidColumnName = "RegistrationNumberGuid";
		private const string ExpirationColumnName = "ExpirationDate";

		/// <summary>
		/// Tables that receive both ExpirationDate and RegistrationNumberGuid.
		/// </summary>
		private readonly List<string> documentItemWithRegistrationNumberWithExpirationNames = new List<string>()
		{
			"InvoiceItem",
			"IssueSlipItem",
			"SaleVoucherItem",
			"DocumentTemplateItem",
		};

		/// <summary>
		/// Tables that receive only RegistrationNumberGuid.
		/// </summary>
		private readonly List<string> documentItemWithRegistrationNumberNames = new List<string>()
		{
			"CashTransactionItem",
			"ReceivedOrderItem",
		};

		public override void Up()
		{
			foreach (var tableName in documentItemWithRegistrationNumberWithExpirationNames)
			{
				AddRegistrationNumberWithExpirationColumn(tableName);
			}

			foreach (var tableName in documentItemWithRegistrationNumberNames)
			{
				AddRegistrationNumberColumn(tableName);
			}
		}


		/// <summary>
		/// Adds ExpirationDate first, then delegates to AddRegistrationNumberColumn; both steps are
		/// no-ops for columns already present, so a rerun changes nothing.
		/// </summary>
		private void AddRegistrationNumberWithExpirationColumn(string tableName)
		{
			AddColumnIfNotExists(tableName, ExpirationColumnName, "bigint");
			AddRegistrationNumberColumn(tableName);
		}

		private void AddRegistrationNumberColumn(string tableName)
		{
			AddColumnIfNotExists(tableName, RegistrationNumberGuidColumnName, "varchar(36)");
		}
	}
}
