/*
 * VAT section of an advance invoice tax document. The base class supplies all behaviour, bound
 * here to the tax document types, numerical series, factory and item view model.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentVatChildViewModel : DocumentVatChildViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
    }
}
