/*
 * Provides the VAT child view of a cash transaction detail. All of its behaviour comes from the
 * shared document VAT base, specialised here for cash transactions, their items, numerical series
 * and factory.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using MvvmCross;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionVatChildViewModel : DocumentVatChildViewModelBase<DataModels.Documents.CashTransaction, CashTransactionItem, CashTransactionViewModel, CashTransactionNumericalSerie, CashTransactionFactory, CashTransactionItemViewModel>
    {
        /// <summary>
        /// The parent detail view model is passed to the base constructor unchanged.
        /// </summary>
        public CashTransactionVatChildViewModel(CashTransactionViewModel parent) : base(parent)
        {
        }
    }
}
