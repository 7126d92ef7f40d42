/*
 * Narrows the generic document detail child fragment to accountable documents and adds no
 * behaviour of its own. Its constraints require the document to be an `AccountableDocument` and
 * the detail and document view models to come from the accountable view-model bases. Subclasses
 * can therefore bind accountable-only properties in their layouts with the type system checking
 * the pairing.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    /// <summary>
    /// The class is abstract with an empty body. Concrete fragments supply the layout and any view
    /// setup, while these constraints alone keep a detail screen from being paired with a
    /// non-accountable document or view model.
    /// </summary>
    public abstract class
        AccountableDocumentDetailChildFragmentBase<TDocument, TDocumentItem, TDocumentDetailViewModel,
                TDocumentViewModel, TNumericalSeries,
                TDocumentFactory, TDocumentItemViewModel> : DocumentDetailChildFragment<TDocument, TDocumentItem,
            TDocumentDetailViewModel, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : AccountableDocument<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentDetailViewModel : AccountableDocumentDetailChildViewModelBase<TDocument, TDocumentItem,
            TDocumentViewModel, TNumericalSeries,
            TDocumentFactory, TDocumentItemViewModel>
        where TDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : Core.DataModels.NumericalSeriesBase, new()
        where TDocumentFactory : Core.DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
    }
}
