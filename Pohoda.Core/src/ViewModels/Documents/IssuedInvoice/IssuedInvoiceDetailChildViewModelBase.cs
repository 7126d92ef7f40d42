/*
 * Generic base shared by issued-invoice detail child view models. It ties the liquidation-aware
 * detail base to issued-invoice documents, items, liquidations and an issued-invoice parent view
 * model. It adds no members of its own; its only role is to narrow the type parameters so that
 * derived classes receive issued-invoice-specific types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    /// <summary>
    /// The constraints require a liquidation type and a liquidation view model type, and the
    /// factory must derive from AccountableDocumentFactory. The concrete
    /// IssuedInvoiceDetailChildViewModel supplies all eight type arguments.
    /// </summary>
    public abstract class IssuedInvoiceDetailChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidationViewModel, TLiquidation>
        : DocumentWithLiquidationDetailChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TParentDocumentViewModel : IssuedInvoiceViewModelBase<TDocument, TDocumentItem, TLiquidationViewModel, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : AccountableDocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
        where TLiquidation : IssuedInvoiceLiquidationBase, new()

    {
    }
}
