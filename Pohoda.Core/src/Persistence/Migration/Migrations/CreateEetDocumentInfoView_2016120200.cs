/*
 * Migration 2016120200 recreates the EetDocumentInfo view as a UNION of SaleVoucher and
 * CashTransaction rows, tagging each row with a DocumentTypeForFilterEnum constant as
 * DocumentType. Both SELECT lists must keep the same column count and order for the UNION to line
 * up.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016120200)]
    public class CreateEetDocumentInfoView_2016120200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            //ensure drop first
            Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");

            // UNION, not UNION ALL, drops rows that are identical across both sources.
            Connection.Execute($"CREATE VIEW EetDocumentInfo AS SELECT Guid, {(int)DocumentTypeForFilterEnum.SaleVoucher} AS DocumentType, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, Date, TotalPriceWithVAT, SyncStatus FROM {nameof(SaleVoucher)} UNION SELECT Guid, {(int)DocumentTypeForFilterEnum.ReceiptCashTransaction} AS DocumentType, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, Date, TotalPriceWithVAT, SyncStatus FROM CashTransaction ");
        }
    }
}
