/*
 * Slovak recapitulation for credit notes, built on corrective tax document items and the Slovak
 * base.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class IssuedInvoiceCreditNoteSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<IssuedInvoiceCreditNote,
    IssuedInvoiceCorrectiveTaxDocumentItem>
{
    /// <summary>
    /// Leaves out liquidation: CalculateLiquidationItems is not called, so sumOfAmountsList is
    /// unchanged by this step.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
