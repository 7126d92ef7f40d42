/*
 * Builds the payment tab of an issued-invoice corrective tax document on the issued-invoice
 * payment fragment base, imported from the IssuedInvoice namespace. Because of that import,
 * changes to that base also change this tab. Its nine type arguments include the liquidation model
 * and liquidation view model alongside the document, item, series, factory and payment child view
 * model types.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.issuedinvoicecorrectivetaxdocument.IssuedInvoiceCorrectiveTaxDocumentPaymentChildFragment")]
    public class IssuedInvoiceCorrectiveTaxDocumentPaymentChildFragment : IssuedInvoicePaymentChildFragmentBase<Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentPaymentChildViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel>
    {
    }
}
