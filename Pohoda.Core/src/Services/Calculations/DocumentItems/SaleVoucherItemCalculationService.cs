/*
 * Item calculations for sale vouchers, where no item ever counts as a liquidation item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class SaleVoucherItemCalculationService
        : DocumentItemCalculationServiceBase<SaleVoucher, SaleVoucherItem>
    {
        protected override bool IsLiquidation(SaleVoucherItem item) => false;
    }
}
