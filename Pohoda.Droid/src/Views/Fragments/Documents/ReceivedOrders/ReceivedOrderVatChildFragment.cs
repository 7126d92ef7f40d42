/*
 * Binds the generic document VAT child fragment to the received order entity, item, VAT and parent
 * view models, numerical series, factory and item view model, adding no code.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;

using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedorders.ReceivedOrderVatChildFragment")]
public class ReceivedOrderVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.ReceivedOrder, Core.DataModels.DocumentItems.ReceivedOrderItem, ReceivedOrderVatChildViewModel, ReceivedOrderViewModel, Core.DataModels.NumericalSeries.ReceivedOrderNumericalSeries, Core.DataFactory.ReceivedOrderFactory, ReceivedOrderItemViewModel>
{
}
