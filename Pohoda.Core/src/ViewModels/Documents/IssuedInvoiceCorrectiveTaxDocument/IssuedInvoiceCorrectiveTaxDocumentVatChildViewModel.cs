/*
 * VAT tab of the corrective tax document. It closes the issued-invoice VAT base over the concrete
 * corrective document, item, parent view model, factory, item view model, series and liquidation
 * types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    /// <summary>
    /// Has no members; every VAT summary behaviour is inherited unchanged.
    /// </summary>
    public class IssuedInvoiceCorrectiveTaxDocumentVatChildViewModel
        : IssuedInvoiceVatChildViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentLiquidation> 
    {
    }
}
