/*
 * Supplies a shared VAT tab for every document type. It derives from the entity-editable child-tab
 * base with `NavigationParentItemDetail` as the navigation parameter, rather than from the
 * document detail fragments. The generic parameters tie the VAT child view model to the same
 * document, item, series, factory and item-view-model types as the parent document view model.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    /// <summary>
    /// The class is abstract yet still carries a Java registration, so each concrete VAT tab is a
    /// closed generic subclass that inherits this layout.
    /// </summary>
    [Register("pohoda.droid.views.fragments.documents.DocumentVatChildFragmentBase")]
    public abstract class DocumentVatChildFragmentBase<TDocument, TDocumentItem, TDocumentVatViewModelBase,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> :
        EntityEditableChildTabFragmentBase<TDocument, TDocumentVatViewModelBase, TDocumentViewModel,
            NavigationParentItemDetail>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentVatViewModelBase : DocumentVatChildViewModelBase<TDocument, TDocumentItem,
            TDocumentViewModel, TNumericalSeries,
            TDocumentFactory, TDocumentItemViewModel>
        where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries,
            TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        /// <summary>
        /// All VAT tabs inflate this one layout unless a subclass overrides it, so fields bound
        /// there must exist on `DocumentVatChildViewModelBase`.
        /// </summary>
        protected override int LayoutId => Resource.Layout.fragment_document_vat_child;
    }
}
