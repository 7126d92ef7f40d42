/*
 * Czech recapitulation for advance invoices, using the Czech base totals per VAT rate unchanged.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class AdvanceInvoiceCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<AdvanceInvoice, AdvanceInvoiceItem>
{
    /// <summary>
    /// Skips the liquidation step: CalculateLiquidationItems is never called here, so
    /// sumOfAmountsList keeps exactly what the caller built.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
