/*
 * Note child tab for a received order, binding the generic note fragment to the order entity and
 * its view models.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;

using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.receivedorders.ReceivedOrderNoteChildFragment")]
public class ReceivedOrderNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.ReceivedOrder,ReceivedOrderNoteChildViewModel, ReceivedOrderViewModel, Core.ViewModels.Messaging.NavigationParentItemDetail>
{
}
