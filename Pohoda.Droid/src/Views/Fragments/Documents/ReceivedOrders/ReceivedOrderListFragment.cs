/*
 * Received order list screen on the generic document list, shown in the root activity's
 * content_frame container with the order agenda filter model.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;

using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Android.Runtime;

[MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
[Register("pohoda.droid.views.fragments.documents.receivedorders.ReceivedOrderListFragment")]
public class ReceivedOrderListFragment : DocumentListFragment<Core.DataModels.Documents.ReceivedOrder, Core.DataModels.DocumentItems.ReceivedOrderItem, ReceivedOrderListViewModel, Core.Filters.AgendaFilterModels.ReceivedOrderAgendaFilterModel>
{
    /// <summary>
    /// Overrides the base flag to true, so the base list treats this list as filterable.
    /// </summary>
    protected override bool IsFilterable => true;
}
