/*
 * Two abstract generic payment-tab fragments: the first ties a document's payment child view model
 * to the shared document view model through EntityEditableChildTabFragmentBase, with
 * NavigationParentItemDetail as the init parameter type. The second narrows the document to
 * DocumentWithLiquidations that also implements IDocumentSymbols, and the parent view model to
 * AccountableDocumentViewModelBase. Concrete fragments only supply type arguments and inherit the
 * layout below. Only the first class carries a Register attribute.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    /// <summary>
    /// Payment tab shared by all document types; subclasses only fix the type arguments, the layout
    /// is common.
    /// </summary>
    [Register("pohoda.droid.views.fragments.documents.DocumentPaymentChildFragmentBase")]
    public abstract class DocumentPaymentChildFragmentBase<TDocument, TDocumentItem, TDocumentPaymentViewModel, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> :
        EntityEditableChildTabFragmentBase<TDocument, TDocumentPaymentViewModel, TDocumentViewModel, NavigationParentItemDetail>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentPaymentViewModel : DocumentPaymentChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        /// <summary>
        /// Subclasses that do not override this inflate the same payment layout, so a change to it
        /// reaches the payment tab of each such document type, including the liquidation variant.
        /// </summary>
        protected override int LayoutId => Resource.Layout.fragment_document_payment_child;
    }

    /// <summary>
    /// Payment tab for documents that carry liquidations and document symbols; adds no behaviour,
    /// only the tighter type constraints.
    /// </summary>
    public abstract class DocumentWithLiquidationPaymentChildFragmentBase<TDocument, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TDocumentPaymentViewModel> : 
        DocumentPaymentChildFragmentBase<TDocument, TDocumentItem, TDocumentPaymentViewModel, TDocumentViewModel, TNumericalSeries, 
            TDocumentFactory, TDocumentItemViewModel>
        where TDocument : DocumentWithLiquidations<TDocumentItem>, IDocumentSymbols, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TDocumentPaymentViewModel : DocumentPaymentChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, 
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
    {
    }
}
