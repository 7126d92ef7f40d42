/*
 * Received invoice list screen, shown in the root activity's content_frame container. It builds on
 * the list base for documents with liquidations, which also takes the ReceivedInvoiceLiquidation
 * type and the invoice agenda filter model.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;

using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Android.Runtime;

[MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
[Register("pohoda.droid.views.fragments.documents.receivedinvoice.ReceivedInvoiceListFragment")]
public class ReceivedInvoiceListFragment : DocumentWithLiquidationListFragment<Core.DataModels.Documents.ReceivedInvoice, Core.DataModels.DocumentItems.ReceivedInvoiceItem, ReceivedInvoiceListViewModel, Core.DataModels.Liquidations.ReceivedInvoiceLiquidation, Core.Filters.AgendaFilterModels.ReceivedInvoiceAgendaFilterModel>
{
}
