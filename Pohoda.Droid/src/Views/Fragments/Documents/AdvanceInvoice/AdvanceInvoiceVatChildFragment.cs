/*
 * Gives the advance invoice its VAT tab by instantiating the generic document VAT fragment base
 * with the advance-invoice document, item, view model, series and factory types. Nothing is
 * overridden.
 */
using Android.Runtime;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoiceVatChildFragment")]
    public class AdvanceInvoiceVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceVatChildViewModel, AdvanceInvoiceViewModel, Core.DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie, Core.DataFactory.AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
    }
}
