/*
 * Item calculations for received orders, where no item ever counts as a liquidation item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class ReceivedOrderItemCalculationService
        : DocumentItemCalculationServiceBase<ReceivedOrder, ReceivedOrderItem>
    {
        protected override bool IsLiquidation(ReceivedOrderItem item) => false;
    }
}
