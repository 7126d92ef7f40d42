/*
 * Registers the advance-invoice agenda list as a top-level screen. MvvmCross places it in the
 * content_frame container of the root view model's host. The base for documents with liquidations
 * supplies the list, typed by the advance-invoice agenda filter model.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
	[Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceListFragment")]
    public class AdvanceInvoiceListFragment : DocumentWithLiquidationListFragment<Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceListViewModel, Core.DataModels.Liquidations.AdvanceInvoiceLiquidation, AdvanceInvoiceAgendaFilterModel>
    {
    }
}
