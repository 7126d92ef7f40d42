/*
 * Supplies the detail tab of an editable document screen for any document kind. It adds only the
 * layout resource and leaves view creation, binding and lifecycle to
 * EntityEditableChildTabFragmentBase. The generic constraints tie the document, item, series,
 * factory and view model types into one consistent set.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    /// <summary>
    /// The Register attribute gives the Android runtime a fixed Java class name for this managed
    /// type instead of the generated default.
    /// </summary>
    [Android.Runtime.Register("pohoda.droid.views.fragments.documents.DocumentDetailChildFragment")]
    public class DocumentDetailChildFragment<TDocument, TDocumentItem, TDocumentDetailViewModel,
        TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> : EntityEditableChildTabFragmentBase<TDocument,
        TDocumentDetailViewModel, TDocumentViewModel, NavigationParentItemDetail>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentDetailViewModel : DocumentDetailViewChildModelBase<TDocument, TDocumentItem,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocumentViewModel : DocumentViewModelBase<TDocument,
            TDocumentItem,
            TDocumentViewModel,
            TNumericalSeries,
            TDocumentFactory,
            TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        protected override int LayoutId => Resource.Layout.document_detail_child_fragment;
    }
}
