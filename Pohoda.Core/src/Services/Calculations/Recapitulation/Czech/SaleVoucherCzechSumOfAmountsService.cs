/*
 * Czech recapitulation for sale vouchers, taking per-VAT-rate totals from the Czech base without
 * changes.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Czech;

public class SaleVoucherCzechSumOfAmountsService : CzechSumOfAmountsServiceBase<SaleVoucher, SaleVoucherItem>
{
    /// <summary>
    /// Liquidation hook left empty; sumOfAmountsList is not extended for sale vouchers.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }
}
