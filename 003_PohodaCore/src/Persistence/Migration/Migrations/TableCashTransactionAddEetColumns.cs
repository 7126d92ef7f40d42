using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Cash transactions get the same sales registration fields as sale vouchers, and all existing
    /// rows are resynced to fill them.
    /// </summary>
    [DatabaseMigration(2016112300)]
    [ForceSyncFor(nameof(Domain.Models.Persistence.CashTransaction))]
    public class TableCashTransactionAddEetColumns : DatabaseMigrationBase
    {
        /// <summary>
        /// Each column is added only if missing, so rerunning on a partly upgraded database adds
        /// just the absent ones. New columns are null on old rows until the resync completes.
        /// Integer columns hold enum or flag values, DateTime columns the sale, sending and
        /// received times, and Varchar columns codes, identifiers, certificate data and the request
        /// and response XML. The column set should stay in step with the SaleVoucher columns,
        /// because the EetDocumentInfo view reads EetStatus and EetSaleDate from both tables by the
        /// same names.
        /// </summary>
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetCertificateAlias),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetBusinessPremisesId),
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetCashRegisterId),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetTaxPayerSignatureCode),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetTaxPayerSecurityCode),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetFiscalIdentificationCode),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetIsVerificationSendingMode),
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetSaleMode),
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetSaleDate),
                columnType: SqliteTypes.DateTime.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetSendingDate),
                columnType: SqliteTypes.DateTime.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetReceivedDate),
                columnType: SqliteTypes.DateTime.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetErrorCode),
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetResponseDetailsData),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetStatus),
                columnType: SqliteTypes.Integer.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetRequestXml),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetResponseXml),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(Domain.Models.Persistence.CashTransaction),
                columnName: nameof(Domain.Models.Persistence.CashTransaction.EetCertificateThumbprint),
                columnType: SqliteTypes.Varchar.ToString());
        }
    }
}
