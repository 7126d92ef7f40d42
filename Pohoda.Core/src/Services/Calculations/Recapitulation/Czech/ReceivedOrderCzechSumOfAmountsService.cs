/*
 * Czech recapitulation for received orders, with all per-rate totals coming from the Czech base.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class ReceivedOrderCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<ReceivedOrder, ReceivedOrderItem>
{
    /// <summary>
    /// Does nothing, so no liquidation items are computed and the list stays as the caller left it.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
