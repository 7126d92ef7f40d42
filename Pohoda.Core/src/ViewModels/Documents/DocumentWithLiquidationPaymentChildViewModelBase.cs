using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base ViewModel that represents payment part of document with liquidations
    /// </summary>
    public abstract class DocumentWithLiquidationPaymentChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel>
        : AccountableDocumentPaymentChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>

        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : DocumentWithLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation, TLiquidationViewModel, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory :  Pohoda.Core.DataFactory.AccountableDocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidation : Liquidation, new()
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
    {
    }
}
