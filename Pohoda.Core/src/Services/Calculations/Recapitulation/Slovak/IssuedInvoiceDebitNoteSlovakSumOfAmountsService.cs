/*
 * Slovak recapitulation for debit notes, using corrective tax document items and the Slovak base
 * totals.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class IssuedInvoiceDebitNoteSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<IssuedInvoiceDebitNote,
    IssuedInvoiceCorrectiveTaxDocumentItem>
{
    /// <summary>
    /// No liquidation for debit notes; the caller's list comes back with no extra entries.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
