/*
 * Adds a CreatedDate column, typed by SqliteTypes.DateTime, to four document tables,
 * BusinessPartner, DeliveryAddress, ItemTemplate and two liquidation tables. Each call is guarded,
 * so a table that already has the column keeps it untouched. The nine ForceSyncFor attributes name
 * exactly the nine tables this migration alters.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Every table that gets CreatedDate is flagged for resync, since the column starts null on
    /// existing rows.
    /// </summary>
    [DatabaseMigration(2017101100)]
    [ForceSyncFor("Invoice")]
    [ForceSyncFor(nameof(AdvanceInvoice))]
    [ForceSyncFor("CashTransaction")]
    [ForceSyncFor(nameof(SaleVoucher))]
    [ForceSyncFor(nameof(BusinessPartner))]
    [ForceSyncFor(nameof(DeliveryAddress))]
    [ForceSyncFor(nameof(ItemTemplate))]
    [ForceSyncFor(nameof(InvoiceLiquidation))]
    [ForceSyncFor(nameof(AdvanceInvoiceLiquidation))]
    public class DocumentsAddColumnCreatedDate_2017101100 : DatabaseMigrationBase
    {
        /// <summary>
        /// The calls are independent of each other and of their order. A table added here would
        /// also need its own ForceSyncFor attribute to keep the attribute list matching the altered
        /// tables.
        /// </summary>
        public override void Up()
        {
            // Invoice and CashTransaction are named by literals, both in these calls and in the
            // attributes, while the other tables use nameof of their model types.
            AddColumnIfNotExists(
                tableName: "Invoice",
                columnName: "CreatedDate",
                columnType: SqliteTypes.DateTime.ToString()
                );

            AddColumnIfNotExists(
                tableName: nameof(AdvanceInvoice),
                columnName: nameof(AdvanceInvoice.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
                );

            AddColumnIfNotExists(
                tableName: "CashTransaction",
                columnName: "CreatedDate",
                columnType: SqliteTypes.DateTime.ToString()
                );

            AddColumnIfNotExists(
                tableName: nameof(SaleVoucher),
                columnName: nameof(SaleVoucher.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
                );
            AddColumnIfNotExists(
                tableName: nameof(BusinessPartner),
                columnName: nameof(BusinessPartner.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
);

            AddColumnIfNotExists(
                tableName: nameof(DeliveryAddress),
                columnName: nameof(DeliveryAddress.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
                );

            AddColumnIfNotExists(
                tableName: nameof(ItemTemplate),
                columnName: nameof(ItemTemplate.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
                );

            // Uses ItemTemplate's property name for the column name; the result is simply the
            // string CreatedDate.
            AddColumnIfNotExists(
                tableName: nameof(InvoiceLiquidation),
                columnName: nameof(ItemTemplate.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
                );

            // AdvanceInvoiceLiquidation borrows the same ItemTemplate name as InvoiceLiquidation,
            // so both liquidation tables end up with the same column name.
            AddColumnIfNotExists(
                tableName: nameof(AdvanceInvoiceLiquidation),
                columnName: nameof(ItemTemplate.CreatedDate),
                columnType: SqliteTypes.DateTime.ToString()
                );
        }
    }
}
