/*
 * Closes the payment fragment base for documents with liquidations over advance-invoice types. The
 * payment tab therefore uses the base's layout and bindings unchanged. The payment child view
 * model is the last type argument.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoice.AdvanceInvoicePaymentChildFragment")]
    public class AdvanceInvoicePaymentChildFragment : DocumentWithLiquidationPaymentChildFragmentBase<Core.DataModels.Documents.AdvanceInvoice, Core.DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceViewModel, Core.DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie, Core.DataFactory.AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel, AdvanceInvoicePaymentChildViewModel>
    {
    }
}
