/*
 * Slovak advance invoices build their recapitulation from VAT-rate rows only. Liquidation items
 * are left out of the result entirely.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak
{
    public class AdvanceInvoiceSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<AdvanceInvoice, AdvanceInvoiceItem>
    {
        protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo, List<SumOfAmounts> sumOfAmountsList)
        {
        }
    }
}
