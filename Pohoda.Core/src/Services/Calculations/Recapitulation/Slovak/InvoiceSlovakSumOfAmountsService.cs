/*
 * Slovak recapitulation for issued invoices, one of the Slovak types that adds liquidation items
 * after the per-rate totals.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class InvoiceSlovakSumOfAmountsService
    : SlovakSumOfAmountsServiceBase<IssuedInvoice, IssuedInvoiceItem>
{
    /// <summary>
    /// Forwards its arguments unchanged to the base CalculateLiquidationItems, which may add
    /// liquidation entries to sumOfAmountsList.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        CalculateLiquidationItems(priceAndVatValuesArray, documentRoundingInfo, sumOfAmountsList);
    }
}
