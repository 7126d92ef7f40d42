/*
 * Adds a datetime SyncDate column to seventeen tables, then seeds it from ModifiedDate wherever it
 * is still NULL. The additions use AddColumnIfNotExists and the updates skip rows that already
 * hold a SyncDate. Running it twice therefore leaves earlier values alone.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018041800)]
    public class SyncableRecordsAddColumnSyncDate_2018041800 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // This list and the UPDATE list below name the same seventeen tables in the same
            // order. A table added to one list needs a matching line in the other. Otherwise the
            // UPDATE fails on a missing column, or the new column keeps its NULL values.
            AddColumnIfNotExists("AdvanceInvoice", "SyncDate", "datetime");
            AddColumnIfNotExists("AdvanceInvoiceLiquidation", "SyncDate", "datetime");
            AddColumnIfNotExists("BankAccount", "SyncDate", "datetime");
            AddColumnIfNotExists("BusinessPartner", "SyncDate", "datetime");
            AddColumnIfNotExists("CashRegister", "SyncDate", "datetime");
            AddColumnIfNotExists("CashTransaction", "SyncDate", "datetime");
            AddColumnIfNotExists("Company", "SyncDate", "datetime");
            AddColumnIfNotExists("DeliveryAddress", "SyncDate", "datetime");
            AddColumnIfNotExists("Invoice", "SyncDate", "datetime");
            AddColumnIfNotExists("InvoiceLiquidation", "SyncDate", "datetime");
            AddColumnIfNotExists("ItemTemplate", "SyncDate", "datetime");
            AddColumnIfNotExists("ItemTemplateSellingPrice", "SyncDate", "datetime");
            AddColumnIfNotExists("ItemTemplateToItemTemplateChild", "SyncDate", "datetime");
            AddColumnIfNotExists("ItemTemplateToItemTemplateChildSellingPrice", "SyncDate", "datetime");
            AddColumnIfNotExists("PaymentType", "SyncDate", "datetime");
            AddColumnIfNotExists("SaleVoucher", "SyncDate", "datetime");
            AddColumnIfNotExists("SellingPrice", "SyncDate", "datetime");

            // These statements must run after the additions, because each one names SyncDate. They
            // do no table check, so every table must exist. A row with NULL ModifiedDate keeps a
            // NULL SyncDate, and a row with NULL SyncDate and ModifiedDate T ends with SyncDate T.
            Connection.Execute("UPDATE AdvanceInvoice SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE AdvanceInvoiceLiquidation SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE BankAccount SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE BusinessPartner SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE CashRegister SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE CashTransaction SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE Company SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE DeliveryAddress SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE Invoice SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE InvoiceLiquidation SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE ItemTemplate SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE ItemTemplateSellingPrice SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE ItemTemplateToItemTemplateChild SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE ItemTemplateToItemTemplateChildSellingPrice SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE PaymentType SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE SaleVoucher SET SyncDate = ModifiedDate where SyncDate IS NULL;");
            Connection.Execute("UPDATE SellingPrice SET SyncDate = ModifiedDate where SyncDate IS NULL;");
        }
    }
}
