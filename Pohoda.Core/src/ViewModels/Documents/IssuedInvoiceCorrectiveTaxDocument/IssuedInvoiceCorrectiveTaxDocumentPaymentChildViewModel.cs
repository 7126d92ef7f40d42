/*
 * Payment tab of the corrective tax document. It closes the issued-invoice payment base over the
 * concrete corrective document, item, parent view model, series, factory, item view model,
 * liquidation and liquidation view model.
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
    /// Has no overrides, so all payment behaviour comes from the issued-invoice base.
    /// </summary>
    public class IssuedInvoiceCorrectiveTaxDocumentPaymentChildViewModel
        : IssuedInvoicePaymentChildViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel>
    {
    }
}
