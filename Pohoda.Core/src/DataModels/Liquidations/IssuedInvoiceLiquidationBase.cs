/*
 * The common base that maps all issued invoice liquidation types to a single SQLite table.
 */
namespace Pohoda.Core.DataModels.Liquidations
{
    using SQLite;

    [Table(TableName)]
    public class IssuedInvoiceLiquidationBase : Liquidation
    {
        #region Constants
        public const string TableName = "InvoiceLiquidation";
        #endregion
    }
}
