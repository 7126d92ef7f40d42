/*
 * Configures received order item detail: the delivered quantity is shown with its order-specific
 * label, and stocked registration numbers are hidden.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using ResourceStrings = Pohoda.Core;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderItemViewModel : DocumentItemViewModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderFactory>
    {
        public string DeliveredTitle => ResourceStrings.SharedStrings.OrderDeliveredQuantity;

        public override bool IsDeliveredQuantityVisible => true;
        protected override bool GetShowStockedRegistrationNumbers => false;
    }
}
