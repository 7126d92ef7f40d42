/*
 * Narrows the generic document activity base to accountable documents without adding any members.
 * Every type argument passes straight through to DocumentActivityBase, and only the constraints on
 * them change.
 */
using AndroidX.Fragment.App;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// TDocument must be an AccountableDocument of its own item type that also implements
    /// IAccountableDocument. The view model must derive from AccountableDocumentViewModelBase, and
    /// the factory from AccountableDocumentFactory over the same document and item.
    /// </summary>
    public abstract class AccountableDocumentActivityBase<TDocument, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : DocumentActivityBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory,
            TDocumentItemViewModel>
        where TDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : AccountableDocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
    }
}
