/*
 * Supplies the advance-invoice type arguments to the accountable-document detail fragment base,
 * which renders and binds the detail tab. The class adds no members, so all of its behaviour comes
 * from that generic base.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceDetailChildFragment")]
    public class AdvanceInvoiceDetailChildFragment : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceDetailChildViewModel, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, Core.DataFactory.AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
    }
}
