/*
 * Slovak recapitulation for received orders, relying on the Slovak base for totals and rounding.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class ReceivedOrderSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<ReceivedOrder, ReceivedOrderItem>
{
    /// <summary>
    /// Does nothing: no liquidation items are added to the list for received orders.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
