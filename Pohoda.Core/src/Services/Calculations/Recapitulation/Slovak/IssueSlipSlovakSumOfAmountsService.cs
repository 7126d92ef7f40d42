/*
 * Slovak recapitulation for issue slips, using the Slovak base's per-rate totals and document
 * rounding.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class IssueSlipSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<IssueSlip, IssueSlipItem>
{
    /// <summary>
    /// Liquidation hook that does nothing; no items are added to sumOfAmountsList for issue slips.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
