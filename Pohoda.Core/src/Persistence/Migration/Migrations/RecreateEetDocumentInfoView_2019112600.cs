/*
 * Recreates the EetDocumentInfo view with the same columns as
 * RecreateEetDocumentInfoViewToUseTerminalStatusFromSaleVoucherPayment_2019091600, but keeps only
 * sale vouchers whose SaleVoucherType is 1.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(version: 2019112600)]
    public class RecreateEetDocumentInfoView_2019112600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Dropped first because CREATE VIEW fails when the view already exists.
            Connection.Execute($"DROP VIEW IF EXISTS EetDocumentInfo");

            var tableSource = @"Guid, {0} AS DocumentType, Date, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus,  " +
                              "CASE WHEN EetStatus IN (4,5,1,6) THEN 1 WHEN EetStatus IN (2, 3) THEN 2 ELSE 3 END AS EetStatusGroup, " +
                              "CASE WHEN EetSaleDate IS NULL THEN 0 ELSE 1 END AS EetSaleDateGroup, " +
                              "ModifiedDate,{1}";

            // The WHERE belongs to the first SELECT only, so CashTransaction rows are not
            // filtered. Vouchers with any other or a null SaleVoucherType drop out of the view,
            // and UNION also removes duplicate rows.
            Connection.Execute($"CREATE VIEW EetDocumentInfo AS " +
                               $"SELECT {string.Format(tableSource, (int)DocumentTypeForFilterEnum.SaleVoucher, $"IFNULL((SELECT 0 FROM {nameof(SaleVoucherPayment)} svp WHERE svp.SaleVoucherGuid = sv.Guid AND svp.PaymentTerminalStatus IN (1, 2) LIMIT 1), 1) AS CanSendToEetByPaymentTerminalStatus")} FROM {nameof(SaleVoucher)} sv WHERE SaleVoucherType = 1 " +
                               $"UNION " +
                               $"SELECT {string.Format(tableSource, (int)DocumentTypeForFilterEnum.ReceiptCashTransaction, "1 AS CanSendToEetByPaymentTerminalStatus")} FROM CashTransaction");
        }
    }
}
