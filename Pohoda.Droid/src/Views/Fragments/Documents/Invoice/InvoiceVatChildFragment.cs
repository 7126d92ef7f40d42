/*
 * Invoice VAT tab: a Java-registered fragment with all its behaviour from the document VAT base,
 * closed over the invoice types.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.Invoice;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice
{
    [Register("pohoda.droid.views.fragments.documents.invoice.InvoiceVatChildFragment")]
    public class InvoiceVatChildFragment : DocumentVatChildFragmentBase<
        Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceVatChildViewModel, InvoiceViewModel,
        InvoiceNumericalSerie, InvoiceFactory, InvoiceItemViewModel>
    {
    }
}
