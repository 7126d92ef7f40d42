/*
 * Plain settable holder of two boolean flags, HasLiquidation and HasCashTransactionLiquidation,
 * with no logic of its own.
 */
namespace Pohoda.Core.EntityService.Helpers
{
    public class DocumentLiquidationStatusInfo
    {
        public bool HasLiquidation { get; set; }

        public bool HasCashTransactionLiquidation { get; set; }
    }
}
