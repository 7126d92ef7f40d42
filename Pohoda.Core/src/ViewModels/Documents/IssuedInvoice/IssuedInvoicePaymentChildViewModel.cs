/*
 * Binds the liquidation-aware payment child view model to issued invoices. The concrete class
 * fills in every generic argument with the issued invoice types. The abstract base adds no members
 * and only tightens the constraints to issued invoice documents, items, factories, liquidations
 * and parent view models.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    /// <summary>
    /// Adds no behaviour of its own, and every argument is the issued invoice variant of the
    /// matching type parameter.
    /// </summary>
    public class IssuedInvoicePaymentChildViewModel : IssuedInvoicePaymentChildViewModelBase<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceItemViewModel, IssuedInvoiceLiquidation, IssuedInvoiceLiquidationViewModel>
    {
    }

    /// <summary>
    /// Requires the parent view model to be an IssuedInvoiceViewModelBase and the document, item,
    /// factory and liquidation to derive from their issued invoice bases, so every derived payment
    /// child works only with issued invoice documents.
    /// </summary>
    public abstract class IssuedInvoicePaymentChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel> : DocumentWithLiquidationPaymentChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
            where TParentDocumentViewModel : IssuedInvoiceViewModelBase<TDocument, TDocumentItem, TLiquidationViewModel, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : IssuedInvoiceFactoryBase<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument,TDocumentItem, TLiquidation>
    {
    }
}
