/*
 * Lists the liquidation records of an issued-invoice corrective tax document through the generic
 * document liquidations fragment. Compared with the item list, the type arguments add the
 * liquidation model and the liquidation view model. With no members of its own, loading and
 * display of the liquidations are left to the base.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.issuedinvoicecorrectivetaxdocument.IssuedInvoiceCorrectiveTaxDocumentLiquidationListChildFragment")]
    public class IssuedInvoiceCorrectiveTaxDocumentLiquidationListChildFragment : DocumentLiquidationsFragment<IssuedInvoiceCorrectiveTaxDocumentLiquidationListChildViewModel, Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel>
    {
    }
}
