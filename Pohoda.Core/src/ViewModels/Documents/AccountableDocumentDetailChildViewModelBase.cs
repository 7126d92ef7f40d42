using System;
using System.Windows.Input;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using MvvmCross.Commands;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base child view model for accountable document detail child view model
    /// </summary>
    /// <typeparam name="TDocument">Type of document</typeparam>
    /// <typeparam name="TDocumentItem">Type of document item</typeparam>
    /// <typeparam name="TParentDocumentViewModel">Type of parent document view model</typeparam>
    /// <typeparam name="TNumericalSeries">Type of document's numerical series</typeparam>
    /// <typeparam name="TDocumentFactory">Type of document factory for instantiating new document</typeparam>
    /// <typeparam name="TDocumentItemViewModel">Type of view model for document items</typeparam>
    public abstract class AccountableDocumentDetailChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
           : DocumentDetailViewChildModelBase
            <TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TDocument : AccountableDocument<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
            where TParentDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TNumericalSeries : NumericalSeriesBase, new()
            where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
            where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {

        /// <summary>
        /// Accountable documents always show the order number and the order date.
        /// </summary>
        public override bool IsOrderNumberVisible => true;

        public override bool IsOrderDateVisible => true;

        /// <summary>
        /// A new command instance is created on each get. It does nothing while the parent has no
        /// Data.
        /// </summary>
        public ICommand RemoveOrderDateCommand
        {
            get => new MvxCommand(() =>
            {
                if (Parent.Data != null)
                {
                    Parent.Data.DateOrder = null;
                }
            });
        }
    }
}
