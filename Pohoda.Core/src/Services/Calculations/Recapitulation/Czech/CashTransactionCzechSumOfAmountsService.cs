/*
 * Czech recapitulation of cash transaction amounts. Its liquidation hook always runs the base
 * liquidation calculation and passes the price and VAT values, the rounding info and the target
 * list through unchanged.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech
{
    public class CashTransactionCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<CashTransaction, CashTransactionItem>
    {
        protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray,
            DocumentRoundingInfo documentRoundingInfo, List<SumOfAmounts> sumOfAmountsList)
        {
            CalculateLiquidationItems(priceAndVatValuesArray, documentRoundingInfo, sumOfAmountsList);
        }
    }
}
