/*
 * Czech recapitulation for advance invoice tax documents, taking the Czech base's per-rate totals
 * as they are.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class AdvanceInvoiceTaxDocumentCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
{
    /// <summary>
    /// Empty on purpose of the override: no liquidation items are computed, and sumOfAmountsList
    /// leaves this call unchanged.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo, List<SumOfAmounts> sumOfAmountsList)
    {
    }
}
