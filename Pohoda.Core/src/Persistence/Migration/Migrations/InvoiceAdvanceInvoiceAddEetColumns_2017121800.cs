/*
 * Adds seventeen EET columns to Invoice and AdvanceInvoice through a private helper. It also adds
 * a varchar(36) CreatedByClientId to those two tables and to SaleVoucher and CashTransaction.
 * Because the helper takes the table name, both invoice tables get identical definitions. No data
 * is written.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017121800)]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor("AdvanceInvoice")]
    [ForceSyncFor("SaleVoucher")]
    [ForceSyncFor("CashTransaction")]
    public class InvoiceAdvanceInvoiceAddEetColumns_2017121800 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddEetColumns("Invoice");
            AddEetColumns("AdvanceInvoice");
            // CreatedByClientId goes to all four tables listed in ForceSyncFor, while the EET set
            // goes only to the two invoice tables above. SQLite does not enforce the 36 in
            // varchar(36).
            AddColumnIfNotExists("Invoice", "CreatedByClientId", "varchar(36)");
            AddColumnIfNotExists("AdvanceInvoice", "CreatedByClientId", "varchar(36)");
            AddColumnIfNotExists("SaleVoucher", "CreatedByClientId", "varchar(36)");
            AddColumnIfNotExists("CashTransaction", "CreatedByClientId", "varchar(36)");
        }

        /// <summary>
        /// Adds certificate, premises and register identifiers, signature, security and fiscal
        /// codes, integer mode, error and status fields, and three datetime columns. It also adds
        /// the request and response XML as varchar.
        /// </summary>
        private void AddEetColumns(string tableName)
        {
            AddColumnIfNotExists(tableName, "EetCertificateAlias", "varchar");
            AddColumnIfNotExists(tableName, "EetBusinessPremisesId", "integer");
            AddColumnIfNotExists(tableName, "EetCashRegisterId", "varchar");
            AddColumnIfNotExists(tableName, "EetTaxPayerSignatureCode", "varchar");
            AddColumnIfNotExists(tableName, "EetTaxPayerSecurityCode", "varchar");
            AddColumnIfNotExists(tableName, "EetFiscalIdentificationCode", "varchar");
            AddColumnIfNotExists(tableName, "EetIsVerificationSendingMode", "integer");
            AddColumnIfNotExists(tableName, "EetSaleMode", "integer");
            AddColumnIfNotExists(tableName, "EetSaleDate", "datetime");
            AddColumnIfNotExists(tableName, "EetSendingDate", "datetime");
            AddColumnIfNotExists(tableName, "EetReceivedDate", "datetime");
            AddColumnIfNotExists(tableName, "EetErrorCode", "integer");
            AddColumnIfNotExists(tableName, "EetResponseDetailsData", "varchar");
            AddColumnIfNotExists(tableName, "EetStatus", "integer");
            AddColumnIfNotExists(tableName, "EetRequestXml", "varchar");
            AddColumnIfNotExists(tableName, "EetResponseXml", "varchar");
            AddColumnIfNotExists(tableName, "EetCertificateThumbprint", "varchar");
        }
    }
}
