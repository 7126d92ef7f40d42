/*
 * Czech recapitulation for issue slips, using the Czech base's per-VAT-rate totals without
 * changes.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class IssueSlipCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<IssueSlip, IssueSlipItem>
{
    /// <summary>
    /// Liquidation hook that does nothing; sumOfAmountsList gets no extra entries for issue slips.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
