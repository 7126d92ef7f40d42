/*
 * Binds the shared document note child to received orders, their items and view model, adding
 * nothing of its own.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderNoteChildViewModel : DocumentNoteChildViewModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderViewModel>
    {
    }
}
