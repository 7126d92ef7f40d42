/*
 * Migration 2017071000 adds a ModifiedDate column to each of the four numerical series tables,
 * with existing rows receiving '9990-01-01'.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017071000)]
    public class TableNumericalSerieAddModifiedDateColumn_2017071000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // SQLite will not add a NOT NULL column without a non-null default, so the default is
            // what lets existing rows satisfy the constraint.
            AddColumnIfNotExists(nameof(InvoiceNumericalSerie), nameof(InvoiceNumericalSerie.ModifiedDate), $"{SqliteTypes.DateTime} NOT NULL DEFAULT '9990-01-01'");//9990-01-01 - max date in system
            AddColumnIfNotExists(nameof(CashTransactionNumericalSerie), nameof(CashTransactionNumericalSerie.ModifiedDate), $"{SqliteTypes.DateTime} NOT NULL DEFAULT '9990-01-01'");//9990-01-01 - max date in system
            AddColumnIfNotExists(nameof(AdvanceInvoiceNumericalSerie), nameof(AdvanceInvoiceNumericalSerie.ModifiedDate), $"{SqliteTypes.DateTime} NOT NULL DEFAULT '9990-01-01'");//9990-01-01 - max date in system
            AddColumnIfNotExists(nameof(SaleVoucherNumericalSerie), nameof(SaleVoucherNumericalSerie.ModifiedDate), $"{SqliteTypes.DateTime} NOT NULL DEFAULT '9990-01-01'");//9990-01-01 - max date in system
        }
    }
}
