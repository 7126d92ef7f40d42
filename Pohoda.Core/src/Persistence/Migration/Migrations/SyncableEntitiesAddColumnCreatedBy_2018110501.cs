/*
 * Adds a varchar(36) CreatedBy column to fifteen tables and fills existing rows with the text of
 * Guid.Empty. Every table except Company also appears by name in a ForceSyncFor attribute, and the
 * class also carries a CompanySettings entry.
 */
using Velsara.Common.Migration;
using System;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018110501)]
    [ForceSyncFor(CommonDataSyncTypeEnum.CompanySettings)]
    [ForceSyncFor("BankAccount")]
    [ForceSyncFor("CashRegister")]
    [ForceSyncFor("PaymentType")]
    [ForceSyncFor("SellingPrice")]
    [ForceSyncFor("BusinessPartner")]
    [ForceSyncFor("DeliveryAddress")]
    [ForceSyncFor("ItemTemplate")]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor("AdvanceInvoice")]
    [ForceSyncFor("SaleVoucher")]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor("ReceivedOrder")]
    [ForceSyncFor("InvoiceLiquidation")]
    [ForceSyncFor("AdvanceInvoiceLiquidation")]
    public class SyncableEntitiesAddColumnCreatedBy_2018110501 : DatabaseMigrationBase
    {
        /// <summary>
        /// One constant is shared by the existence check, the ALTER and the UPDATE, so all three
        /// use the same name.
        /// </summary>
        const string CreatedByColumnName = "CreatedBy";

        public override void Up()
        {
            AddCreatedByColumnIfNotExists("Company");
            AddCreatedByColumnIfNotExists("BankAccount");
            AddCreatedByColumnIfNotExists("CashRegister");
            AddCreatedByColumnIfNotExists("PaymentType");
            AddCreatedByColumnIfNotExists("SellingPrice");
            AddCreatedByColumnIfNotExists("BusinessPartner");
            AddCreatedByColumnIfNotExists("DeliveryAddress");
            AddCreatedByColumnIfNotExists("ItemTemplate");
            AddCreatedByColumnIfNotExists("Invoice");
            AddCreatedByColumnIfNotExists("AdvanceInvoice");
            AddCreatedByColumnIfNotExists("SaleVoucher");
            AddCreatedByColumnIfNotExists("CashTransaction");
            AddCreatedByColumnIfNotExists("ReceivedOrder");
            AddCreatedByColumnIfNotExists("AdvanceInvoiceLiquidation");
            AddCreatedByColumnIfNotExists("InvoiceLiquidation");
        }

        /// <summary>
        /// Returns early when the column exists, so existing values are not overwritten on a rerun.
        /// </summary>
        private void AddCreatedByColumnIfNotExists(string tableName)
        {
            if (ContainsColumn(tableName, CreatedByColumnName))
            {
                return;
            }
            AddColumn(tableName, CreatedByColumnName, "varchar(36)");
            // Guid.Empty interpolates in its 36-character hyphenated form, which fits the
            // varchar(36) column. The table name is spliced into the SQL text, and Up passes only
            // literals.
            Connection.Execute($"UPDATE {tableName} SET {CreatedByColumnName} = '{Guid.Empty}'");
        }
    }
}
