/*
 * Slovak recapitulation for expense cash transactions, relying fully on the Slovak base for totals
 * and document rounding.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class ExpenseCashTransactionSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<ExpenseCashTransaction,
    ExpenseCashTransactionItem>
{
    /// <summary>
    /// No liquidation for this type; the list passed in is returned to the caller unchanged.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
