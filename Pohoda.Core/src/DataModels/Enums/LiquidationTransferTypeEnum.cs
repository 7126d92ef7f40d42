/*
 * Flags that combine; both liquidation kinds together give 3.
 */
using System;

namespace Pohoda.Core.DataModels.Enums
{
    [Flags]
    public enum LiquidationTransferTypeEnum
    {
        None = 0,
        Liquidation = 1,
        LiquidationForTaxEvidence = 2
    }
}
