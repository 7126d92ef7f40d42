/*
 * Adds a varchar ICDPH column to the Invoice, AdvanceInvoice, CashTransaction and SaleVoucher
 * tables, each only when it is missing.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// All four document tables get ICDPH, and each is flagged for resync so existing documents
    /// pick up the value.
    /// </summary>
    [DatabaseMigration(2017090500)]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor(nameof(AdvanceInvoice))]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor(nameof(SaleVoucher))]
    public class DocumentAddColumnICDPH_2017090500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Invoice and CashTransaction are named by string literals, while AdvanceInvoice and
            // SaleVoucher come from nameof. The literal names stay fixed even if model types are
            // renamed, and the same literals appear in the ForceSyncFor attributes.
            AddColumnIfNotExists(
                tableName: "Invoice",
                columnName: "ICDPH",
                columnType: SqliteTypes.Varchar.ToString()
                );

            AddColumnIfNotExists(
                tableName: nameof(AdvanceInvoice),
                columnName: nameof(AdvanceInvoice.ICDPH),
                columnType: SqliteTypes.Varchar.ToString()
                );

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "ICDPH",
                columnType: SqliteTypes.Varchar.ToString()
                );

            AddColumnIfNotExists(
                tableName: nameof(SaleVoucher),
                columnName: nameof(SaleVoucher.ICDPH),
                columnType: SqliteTypes.Varchar.ToString()
                );
        }
    }
}
