using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base ViewModel that represents detail of document with liquidations
    /// </summary>
    public abstract class DocumentWithLiquidationDetailChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : AccountableDocumentDetailChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>

        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : Pohoda.Core.DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {

        /// <summary>
        /// KS control is not displayed
        /// </summary>
        public override bool ShowKs => false;

        /// <summary>
        /// VS control is not displayed
        /// </summary>
        public override bool ShowVs => false;

        /// <summary>
        /// With liquidation document cannot change calculation rounding
        /// </summary>
        public override bool IsRoundingEditable => base.IsRoundingEditable && !(Parent?.HasLiquidation ?? false);
    }
}
