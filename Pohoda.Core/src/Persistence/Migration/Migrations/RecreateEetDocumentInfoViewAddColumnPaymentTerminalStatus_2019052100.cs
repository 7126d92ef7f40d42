/*
 * Drops and recreates the EetDocumentInfo view as a UNION of SaleVoucher and CashTransaction rows,
 * now with a PaymentTerminalStatus column. SaleVoucher supplies its own value, and CashTransaction
 * supplies a constant 0.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019052100)]
	public class RecreateEetDocumentInfoViewAddColumnPaymentTerminalStatus_2019052100 : DatabaseMigrationBase
	{
		public override void Up()
		{
			Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");

			string columnsDefinition =
				"Guid, {0} AS DocumentType, Date, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus, " +
				" CASE WHEN EetStatus IN (4,5,1,6) THEN 1 WHEN EetStatus IN (2, 3) THEN 2 ELSE 3 END AS EetStatusGroup, CASE WHEN EetSaleDate IS NULL THEN 0 ELSE 1 END AS EetSaleDateGroup, ModifiedDate,{1}";

			// The {1} slot lets one template yield both column lists. UNION needs the same column
			// count in each SELECT, and it also drops duplicate rows.
			Connection.Execute($"CREATE VIEW EetDocumentInfo AS SELECT {string.Format(columnsDefinition, (int)DocumentTypeEnum.SaleVoucher, "PaymentTerminalStatus")} FROM SaleVoucher " +
				$"UNION SELECT {string.Format(columnsDefinition, (int)DocumentTypeEnum.CashTransaction, "0 AS PaymentTerminalStatus")} FROM CashTransaction");
		}
	}
}
