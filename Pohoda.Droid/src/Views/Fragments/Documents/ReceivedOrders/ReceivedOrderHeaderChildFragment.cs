/*
 * Binds the generic document header child fragment to the received order entity, item, header and
 * parent view models, numerical series, factory and item view model, with no code.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;

using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedorders.ReceivedOrderHeaderChildFragment")]
public class ReceivedOrderHeaderChildFragment : DocumentHeaderChildFragmentBase<Core.DataModels.Documents.ReceivedOrder, Core.DataModels.DocumentItems.ReceivedOrderItem, ReceivedOrderHeaderChildViewModel, ReceivedOrderViewModel, Core.DataModels.NumericalSeries.ReceivedOrderNumericalSeries, Core.DataFactory.ReceivedOrderFactory, ReceivedOrderItemViewModel>
{
}
