/*
 * Drops EetDocumentInfo if present and recreates it with the same column template and UNION as
 * RecreateEetDocumentInfoView_2019022400. A database that runs both migrations therefore ends with
 * the same view.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019031400)]
	public class RecreateEetDocumentInfoView_2019031400 : DatabaseMigrationBase
	{
		public override void Up()
		{
			Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");

			// EetSaleDateGroup is 0 when EetSaleDate is NULL and 1 otherwise. EetStatusGroup sorts
			// the statuses into groups 1, 2 and 3.
			string columnsDefinition =
				"Guid, {0} AS DocumentType, Date, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus, " +
				"CASE WHEN EetStatus IN (4,5,1,6) THEN 1 WHEN EetStatus IN (2, 3) THEN 2 ELSE 3 END AS EetStatusGroup, CASE WHEN EetSaleDate IS NULL THEN 0 ELSE 1 END AS EetSaleDateGroup, ModifiedDate";

			Connection.Execute($"CREATE VIEW EetDocumentInfo AS SELECT {string.Format(columnsDefinition, (int)DocumentTypeEnum.SaleVoucher)} FROM SaleVoucher " +
				$"UNION SELECT {string.Format(columnsDefinition, (int)DocumentTypeEnum.CashTransaction)} FROM CashTransaction");
		}
	}
}
