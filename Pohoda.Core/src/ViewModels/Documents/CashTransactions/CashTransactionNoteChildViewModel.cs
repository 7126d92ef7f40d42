/*
 * Supplies the note child section of a cash transaction detail screen. Its generic constraints tie
 * the document, item, factory, item view model and numerical series types to one another, and to a
 * parent CashTransactionViewModel built from the same types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    public class CashTransactionNoteChildViewModel<TDocument, TDocumentItem, TSyncableViewModel, TCashTransactionFactory,
            TCashTransactionItemViewModel, TCashTransactionNumericalSerie> : DocumentNoteChildViewModelBase<TDocument,
            TDocumentItem, TSyncableViewModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TSyncableViewModel : CashTransactionViewModel<TDocument, TDocumentItem, TSyncableViewModel,
            TCashTransactionFactory, TCashTransactionItemViewModel,
            TCashTransactionNumericalSerie>, new()
        where TCashTransactionFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
        where TCashTransactionItemViewModel : CashTransactionItemViewModel<TDocument, TDocumentItem,
            TCashTransactionFactory>, new()
        where TCashTransactionNumericalSerie : NumericalSeriesBase, new()
    {
        /// <summary>
        /// The empty override means the base handling never runs here, whatever parent property
        /// changed.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged message)
        {
        }
    }
}
