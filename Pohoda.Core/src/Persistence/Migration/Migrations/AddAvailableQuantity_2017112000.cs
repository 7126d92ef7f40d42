/*
 * Extends ItemTemplate with two float quantity columns and gives each of the four document item
 * tables QuantityOnApi and IsDeleted, then cleans and backfills the item rows. Item rows with a
 * NULL MasterGuid are deleted. Items of documents whose SyncStatus is 1 get QuantityOnApi copied
 * from Quantity. The columns are added first because the later UPDATE statements name
 * QuantityOnApi.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017112000)]
    [ForceSyncFor("ItemTemplate")]
    [ForceSyncFor("AdvanceInvoice")]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor("SaleVoucher")]
    public class AddAvailableQuantity_2017112000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("ItemTemplate", "AvailableQuantityOnApi", "float");
            AddColumnIfNotExists("ItemTemplate", "AvailableQuantityOnDevice", "float");
            AddColumnIfNotExists("AdvanceInvoiceItem", "QuantityOnApi", "float");
            AddColumnIfNotExists("AdvanceInvoiceItem", "IsDeleted", "integer");
            AddColumnIfNotExists("CashTransactionItem", "QuantityOnApi", "float");
            AddColumnIfNotExists("CashTransactionItem", "IsDeleted", "integer");
            AddColumnIfNotExists("InvoiceItem", "QuantityOnApi", "float");
            AddColumnIfNotExists("InvoiceItem", "IsDeleted", "integer");
            AddColumnIfNotExists("SaleVoucherItem", "QuantityOnApi", "float");
            AddColumnIfNotExists("SaleVoucherItem", "IsDeleted", "integer");

            // These raw Execute calls do no table check, unlike the column calls above, so each
            // item table must already exist or the statement fails.
            Connection.Execute("DELETE FROM AdvanceInvoiceItem WHERE MasterGuid IS NULL");
            Connection.Execute("DELETE FROM CashTransactionItem WHERE MasterGuid IS NULL");
            Connection.Execute("DELETE FROM InvoiceItem WHERE MasterGuid IS NULL");
            Connection.Execute("DELETE FROM SaleVoucherItem WHERE MasterGuid IS NULL");
            
            // Items whose parent has any other SyncStatus get no QuantityOnApi here, and IsDeleted
            // is never filled by this migration. For example, an item with Quantity 3 whose parent
            // has SyncStatus 1 ends with QuantityOnApi 3.
            Connection.Execute("UPDATE AdvanceInvoiceItem SET QuantityOnApi = Quantity WHERE MasterGuid IN (SELECT Guid FROM AdvanceInvoice WHERE AdvanceInvoice.SyncStatus = 1)");
            Connection.Execute("UPDATE CashTransactionItem SET QuantityOnApi = Quantity WHERE MasterGuid IN (SELECT Guid FROM CashTransaction WHERE CashTransaction.SyncStatus = 1)");
            Connection.Execute("UPDATE InvoiceItem SET QuantityOnApi = Quantity WHERE MasterGuid IN (SELECT Guid FROM Invoice WHERE Invoice.SyncStatus = 1)");
            Connection.Execute("UPDATE SaleVoucherItem SET QuantityOnApi = Quantity WHERE MasterGuid IN (SELECT Guid FROM SaleVoucher WHERE SaleVoucher.SyncStatus = 1)");
        }
    }
}
