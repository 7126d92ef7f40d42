/*
 * Slovak recapitulation for received invoices, using the Slovak base's per-rate totals unchanged.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class ReceivedInvoiceSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<ReceivedInvoice, ReceivedInvoiceItem>
{
    /// <summary>
    /// Liquidation is off here; sumOfAmountsList keeps only what was built before this call.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
