/*
 * Czech recapitulation for receipt cash transactions, one of the types that adds liquidation items
 * to the totals.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class
    ReceiptCashTransactionCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
{
    /// <summary>
    /// Passes its arguments straight to the base CalculateLiquidationItems so liquidation entries
    /// can be added to sumOfAmountsList.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        CalculateLiquidationItems(priceAndVatValuesArray, documentRoundingInfo, sumOfAmountsList);
    }
}
