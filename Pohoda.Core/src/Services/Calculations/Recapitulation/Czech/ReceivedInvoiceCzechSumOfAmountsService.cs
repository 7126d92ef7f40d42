/*
 * Czech recapitulation for received invoices, using the Czech base's per-VAT-rate totals
 * unchanged.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class ReceivedInvoiceCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<ReceivedInvoice, ReceivedInvoiceItem>
{
    /// <summary>
    /// Liquidation is off here; CalculateLiquidationItems is not called and sumOfAmountsList keeps
    /// only its earlier entries.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
