/*
 * Slovak recapitulation for advance invoice tax documents, using the Slovak base's rounding and
 * per-rate totals.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class AdvanceInvoiceTaxDocumentSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
{
    /// <summary>
    /// Skips liquidation: CalculateLiquidationItems is not invoked, so sumOfAmountsList keeps only
    /// the per-rate entries.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
