/*
 * Adds an integer SaleVoucherType column to SaleVoucherNumericalSerie and sets it to 1 in every
 * row present when the column is created.
 */
using Velsara.Common.Migration;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Add sale voucher type column to sale voucher numerical series table
    /// </summary>
    [DatabaseMigration(version: 2019112700)]
    [ForceSyncFor(nameof(SaleVoucherNumericalSerie))]
    public class AddSaleVoucherTypeColumnToSaleVoucherNumericalSeriesTable_2019112700 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn(nameof(SaleVoucherNumericalSerie), nameof(SaleVoucherNumericalSerie.SaleVoucherType)))
            {
                AddColumn(nameof(SaleVoucherNumericalSerie), nameof(SaleVoucherNumericalSerie.SaleVoucherType), "integer");

                // The fill sits inside the ContainsColumn guard, so it runs only once, when the
                // column is created, and a repeated Up does not overwrite later values.
                Connection.Execute($"UPDATE {nameof(SaleVoucherNumericalSerie)} SET {nameof(SaleVoucherNumericalSerie.SaleVoucherType)} = 1");
            }
        }
    }
}
