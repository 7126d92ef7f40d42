using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceCorrectiveTaxDocumentDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    /// <summary>
    /// Detail view model for issued invoice correction tax document
    /// </summary>
    public class IssuedInvoiceCorrectiveTaxDocumentDetailChildViewModel : IssuedInvoiceDetailChildViewModelBase<IssuedInvoiceCorrectiveTaxDocumentDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {

    }
}
