/*
 * Replaces the EetDocumentInfo view, which combines SaleVoucher and CashTransaction rows into
 * shared columns, computed groups and a flag derived from SaleVoucherPayment terminal statuses.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Recreate view EetDocumentInfo to use terminal status from SaleVoucherPayment
    /// </summary>
    [DatabaseMigration(version: 2019091600)]
    public class RecreateEetDocumentInfoViewToUseTerminalStatusFromSaleVoucherPayment_2019091600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Dropped first because CREATE VIEW fails when the view already exists.
            Connection.Execute($"DROP VIEW IF EXISTS EetDocumentInfo");

            // In this shared column list, {0} receives the document type number and {1} the last
            // column. EetStatus 4, 5, 1 or 6 gives group 1; 2 or 3 gives 2; anything else,
            // including null, gives 3.
            var tableSource = @"Guid, {0} AS DocumentType, Date, Name, CompanyName, CompanyNameOrNameNormalized, EetStatus, DocumentNumber, EetSaleDate, TotalPriceWithVAT, SyncStatus,  " +
                              "CASE WHEN EetStatus IN (4,5,1,6) THEN 1 WHEN EetStatus IN (2, 3) THEN 2 ELSE 3 END AS EetStatusGroup, " +
                              "CASE WHEN EetSaleDate IS NULL THEN 0 ELSE 1 END AS EetSaleDateGroup, " +
                              "ModifiedDate,{1}";

            // A voucher gets CanSendToEetByPaymentTerminalStatus 0 when any of its payments has
            // PaymentTerminalStatus 1 or 2. Otherwise IFNULL turns the empty subquery into 1, and
            // cash transactions always get 1.
            Connection.Execute($"CREATE VIEW EetDocumentInfo AS " +
                               $"SELECT {string.Format(tableSource, (int)DocumentTypeForFilterEnum.SaleVoucher, $"IFNULL((SELECT 0 FROM {nameof(SaleVoucherPayment)} svp WHERE svp.SaleVoucherGuid = sv.Guid AND svp.PaymentTerminalStatus IN (1, 2) LIMIT 1), 1) AS CanSendToEetByPaymentTerminalStatus")} FROM {nameof(SaleVoucher)} sv " +
                               $"UNION " +
                               $"SELECT {string.Format(tableSource, (int)DocumentTypeForFilterEnum.ReceiptCashTransaction, "1 AS CanSendToEetByPaymentTerminalStatus")} FROM CashTransaction");
        }
    }
}
