/*
 * Item list child view model for issued corrective tax documents. It closes the generic
 * corrective-tax-document item list base over the concrete document, view model, factory, item
 * view model, numerical series and liquidation types, and adds no behaviour of its own.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using IssuedInvoiceCorrectiveTaxDocumentDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    public class IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModel : IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModelBase<IssuedInvoiceCorrectiveTaxDocumentDocument, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
    }
}
