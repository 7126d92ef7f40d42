/*
 * Specializes the document header child fragment for accountable documents without adding members.
 * The document must also implement `IAccountableDocument`, the factory must be an
 * `AccountableDocumentFactory`, and the header view model must derive from
 * `AccountableDocumentHeaderChildViewModel`. Code built on these type arguments can then rely on
 * accounting-specific header data.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    /// <summary>
    /// The class is abstract and empty, so concrete header fragments choose the layout. The
    /// stricter factory constraint, compared with the plain `DocumentFactory`, is what separates it
    /// from the general header base it extends.
    /// </summary>
    public abstract class AccountableDocumentHeaderChildFragment<TDocument, TDocumentItem,
            TDocumentHeaderViewModel, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> :
        DocumentHeaderChildFragmentBase<TDocument, TDocumentItem, TDocumentHeaderViewModel, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentHeaderViewModel : AccountableDocumentHeaderChildViewModel<TDocument, TDocumentItem,
            TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : AccountableDocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
    }
}
