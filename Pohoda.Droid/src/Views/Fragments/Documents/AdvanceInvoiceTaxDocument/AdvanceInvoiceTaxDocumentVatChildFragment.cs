/*
 * Registers, under a fixed Java class name, a fragment for the VAT part of an advance invoice tax
 * document. All its behaviour comes from DocumentVatChildFragmentBase, closed here over the
 * matching document, item, view model, numerical series and factory types.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument
{
    [Register("pohoda.droid.views.fragments.documents.advanceinvoicetaxdocument.AdvanceInvoiceTaxDocumentVatChildFragment")]
    public class AdvanceInvoiceTaxDocumentVatChildFragment : DocumentVatChildFragmentBase<Pohoda.Core.DataModels.Documents.AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentVatChildViewModel, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
    }
}
