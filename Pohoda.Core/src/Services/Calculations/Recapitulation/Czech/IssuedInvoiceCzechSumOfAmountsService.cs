/*
 * Czech recapitulation for issued invoices, one of the document types here that turns on
 * liquidation items.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class IssuedInvoiceCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<IssuedInvoice, IssuedInvoiceItem>
{
    /// <summary>
    /// Forwards the per-rate values, rounding info and target list unchanged to the base
    /// CalculateLiquidationItems, which may extend sumOfAmountsList.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        CalculateLiquidationItems(priceAndVatValuesArray, documentRoundingInfo, sumOfAmountsList);
    }
}
