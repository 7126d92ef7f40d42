/*
 * Binds the shared VAT child view model to received order types, numerical series, factory and
 * item view model, with no received-order specific behavior.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderVatChildViewModel : DocumentVatChildViewModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderViewModel, ReceivedOrderNumericalSeries, ReceivedOrderFactory, ReceivedOrderItemViewModel>
    {
    }
}
