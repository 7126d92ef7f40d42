/*
 * Binds the generic document detail child fragment to the received order entity, item, detail and
 * parent view models, numerical series, factory and item view model, adding nothing.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;

using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedorders.ReceivedOrderDetailChildFragment")]
public class ReceivedOrderDetailChildFragment : DocumentDetailChildFragment<Core.DataModels.Documents.ReceivedOrder, Core.DataModels.DocumentItems.ReceivedOrderItem, ReceivedOrderDetailChildViewModel, ReceivedOrderViewModel, Core.DataModels.NumericalSeries.ReceivedOrderNumericalSeries, Core.DataFactory.ReceivedOrderFactory, ReceivedOrderItemViewModel>
{
}
