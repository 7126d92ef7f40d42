/*
 * Migration 2016112300 adds seventeen EET columns to CashTransaction, each through its own
 * existence check, so a table that already has some of them only gains the rest. Nine are varchar,
 * five integer and three datetime; existing rows get no values. Table and column names are literal
 * strings, so renaming model properties leaves this schema unchanged. The migration is tagged for
 * a CashTransaction entity sync.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2016112300)]
    [ForceSyncFor("CashTransaction")]
    public class TableCashTransactionAddEetColumns : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetCertificateAlias",
                columnType: SqliteTypes.Varchar.ToString());

            // Stored as integer, while the cash register id below is varchar.
            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetBusinessPremisesId",
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetCashRegisterId",
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetTaxPayerSignatureCode",
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetTaxPayerSecurityCode",
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetFiscalIdentificationCode",
                columnType: SqliteTypes.Varchar.ToString());

            // SQLite has no boolean type, so this flag is stored in an integer column.
            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetIsVerificationSendingMode",
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetSaleMode",
                columnType: SqliteTypes.Integer.ToString());

            // Read by the EetDocumentInfo views, which fall back to Date or group rows on whether
            // this is NULL.
            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetSaleDate",
                columnType: SqliteTypes.DateTime.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetSendingDate",
                columnType: SqliteTypes.DateTime.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetReceivedDate",
                columnType: SqliteTypes.DateTime.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetErrorCode",
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetResponseDetailsData",
                columnType: SqliteTypes.Varchar.ToString());

            // The EetDocumentInfo views select this column from CashTransaction and group rows by
            // its numeric value, so it must exist before those views are created.
            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetStatus",
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetRequestXml",
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetResponseXml",
                columnType: SqliteTypes.Varchar.ToString());

            // The same column is added to SaleVoucher by migration 2016112200.
            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "EetCertificateThumbprint",
                columnType: SqliteTypes.Varchar.ToString());
        }
    }
}
