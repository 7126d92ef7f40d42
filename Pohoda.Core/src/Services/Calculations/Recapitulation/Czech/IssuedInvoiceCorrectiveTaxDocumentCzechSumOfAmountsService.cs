/*
 * Czech recapitulation for issued corrective tax documents, with per-rate totals left to the Czech
 * base.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class IssuedInvoiceCorrectiveTaxDocumentCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<IssuedInvoiceCorrectiveTaxDocument,
    IssuedInvoiceCorrectiveTaxDocumentItem>
{
    /// <summary>
    /// Leaves liquidation out: CalculateLiquidationItems is not called, so only the per-rate sums
    /// remain in sumOfAmountsList.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
