/*
 * Closes the generic liquidation list child view model over the concrete corrective tax document
 * types: document, item, liquidation, parent view model, series, factory and item and liquidation
 * view models.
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
    /// Has no members, so loading and navigation come entirely from the base class.
    /// </summary>
    public class IssuedInvoiceCorrectiveTaxDocumentLiquidationListChildViewModel
        : DocumentLiquidationListChildViewModel<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel>
    {

    }
}
