/*
 * Rebuilds the EetDocumentInfo view as a UNION of SaleVoucher and CashTransaction rows, tagging
 * each row with its DocumentType enum value through the {0} slot of a shared column template.
 * Dropping the view first lets CREATE VIEW succeed when the view already exists.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019022400)]
	public class RecreateEetDocumentInfoView_2019022400 : DatabaseMigrationBase
	{
		public override void Up()
		{
			Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");

			// EetStatus 4, 5, 1 or 6 gives group 1, and 2 or 3 gives group 2. Anything else, NULL
			// included, gives group 3.
			string columnsDefinition =
				"Guid, {0} AS DocumentType, Date, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus, " +
				"CASE WHEN EetStatus IN (4,5,1,6) THEN 1 WHEN EetStatus IN (2, 3) THEN 2 ELSE 3 END AS EetStatusGroup, CASE WHEN EetSaleDate IS NULL THEN 0 ELSE 1 END AS EetSaleDateGroup, ModifiedDate";

			Connection.Execute($"CREATE VIEW EetDocumentInfo AS SELECT {string.Format(columnsDefinition, (int)DocumentTypeEnum.SaleVoucher)} FROM SaleVoucher " +
				$"UNION SELECT {string.Format(columnsDefinition, (int)DocumentTypeEnum.CashTransaction)} FROM CashTransaction");
		}
	}
}
