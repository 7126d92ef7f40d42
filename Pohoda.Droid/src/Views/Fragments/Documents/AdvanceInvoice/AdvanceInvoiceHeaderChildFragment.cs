/*
 * Fixes the accountable-document header fragment base to advance invoices. The seven type
 * arguments choose the document, item, header view model, parent view model, numerical series,
 * factory and item view model that the base works with. Nothing is overridden.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceHeaderChildFragment")]
    public class AdvanceInvoiceHeaderChildFragment : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceHeaderChildViewModel, AdvanceInvoiceViewModel, Core.DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
    }
}
