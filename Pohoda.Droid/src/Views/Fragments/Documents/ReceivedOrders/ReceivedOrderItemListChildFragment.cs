/*
 * Binds the generic document item list fragment to the received order types, with the item list
 * child view model as the first type argument; the body is empty.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;

using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedorders.ReceivedOrderItemListChildFragment")]
public class ReceivedOrderItemListChildFragment : DocumentItemListFragment<ReceivedOrderItemListChildViewModel, Core.DataModels.Documents.ReceivedOrder, Core.DataModels.DocumentItems.ReceivedOrderItem, ReceivedOrderViewModel,Core.DataModels.NumericalSeries.ReceivedOrderNumericalSeries, Core.DataFactory.ReceivedOrderFactory, ReceivedOrderItemViewModel>
{
}
