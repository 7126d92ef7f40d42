/*
 * Adds ParentItemGuid and RelationType columns to the InvoiceItem, AdvanceInvoiceItem,
 * CashTransactionItem and SaleVoucherItem tables. Each column is guarded, so a column that already
 * exists is left as it is. The column types are built by interpolating SqliteTypes values, for
 * example the varchar value followed by (36).
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Only the document types are resynced; their item tables change, but the items are not
    /// flagged separately.
    /// </summary>
    [DatabaseMigration(2017102500)]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor(nameof(AdvanceInvoice))]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor(nameof(SaleVoucher))]
    public class DocumentItemAddParentItemGuidAndRelationType_2017102500 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // ParentItemGuid is nullable and sized for a guid string, while RelationType defaults
            // to 0 so existing items become non-null with value 0.
            AddColumnIfNotExists(
                tableName: "InvoiceItem",
                columnName: "ParentItemGuid",
                columnType: $"{SqliteTypes.Varchar}(36)"
                );

            // SQLite refuses ALTER TABLE ADD COLUMN with NOT NULL unless a non-null default is
            // given, so DEFAULT 0 is what lets this column be added to a table that already holds
            // rows.
            AddColumnIfNotExists(
                tableName: "InvoiceItem",
                columnName: "RelationType",
                columnType: $"{SqliteTypes.Integer} NOT NULL DEFAULT 0"
                );

            // The remaining three tables follow the same pair of calls but name the table and
            // columns through nameof on the item model types.
            AddColumnIfNotExists(
                tableName: nameof(AdvanceInvoiceItem),
                columnName: nameof(AdvanceInvoiceItem.ParentItemGuid),
                columnType: $"{SqliteTypes.Varchar}(36)"
                );

            AddColumnIfNotExists(
                tableName: nameof(AdvanceInvoiceItem),
                columnName: nameof(AdvanceInvoiceItem.RelationType),
                columnType: $"{SqliteTypes.Integer} NOT NULL DEFAULT 0"
                );

            AddColumnIfNotExists(
                tableName: nameof(CashTransactionItem),
                columnName: nameof(CashTransactionItem.ParentItemGuid),
                columnType: $"{SqliteTypes.Varchar}(36)"
                );

            AddColumnIfNotExists(
                tableName: nameof(CashTransactionItem),
                columnName: nameof(CashTransactionItem.RelationType),
                columnType: $"{SqliteTypes.Integer} NOT NULL DEFAULT 0"
                );

            AddColumnIfNotExists(
                tableName: nameof(SaleVoucherItem),
                columnName: nameof(SaleVoucherItem.ParentItemGuid),
                columnType: $"{SqliteTypes.Varchar}(36)"
                );

            AddColumnIfNotExists(
               tableName: nameof(SaleVoucherItem),
               columnName: nameof(SaleVoucherItem.RelationType),
               columnType: $"{SqliteTypes.Integer} NOT NULL DEFAULT 0"
               );
        }
    }
}
