/*
 * Slovak recapitulation for receipt cash transactions, one of the types here that turns
 * liquidation items on.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class
    ReceiptCashTransactionSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
{
    /// <summary>
    /// Passes the per-rate values, rounding info and target list straight to the base
    /// CalculateLiquidationItems.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        CalculateLiquidationItems(priceAndVatValuesArray, documentRoundingInfo, sumOfAmountsList);
    }
}
