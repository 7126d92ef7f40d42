/*
 * Slovak recapitulation for issued offers, with totals and rounding taken from the Slovak base.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class IssuedOfferSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<IssuedOffer, IssuedOfferItem>
{
    /// <summary>
    /// Empty hook: offers get no liquidation items, and sumOfAmountsList is not modified.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
