/*
 * Provides the note child view of a cash transaction detail, built on the shared document note
 * base with the parent view model passed through.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.Invoice;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionNoteChildViewModel : DocumentNoteChildViewModelBase<DataModels.Documents.CashTransaction, CashTransactionItem, CashTransactionViewModel>
    {
        public CashTransactionNoteChildViewModel(CashTransactionViewModel parent) : base(parent)
        {
        }

        /// <summary>
        /// The empty override means parent data change messages cause no update in this child.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged message)
        {
        }
    }
}
