/*
 * Supplies the VAT child section of cash transaction documents. It reuses the base document VAT
 * logic and adds one extra notification: when the parent's DateTax changes, bindings are told to
 * re-read IsThirdVatRateVisible.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    public class CashTransactionVatChildViewModel<TDocument, TDocumentItem, TDocumentViewModelBase,
            TCashTransactionNumericalSerie, TCashTransactionFactory, TCashTransactionItemViewModel>
        : DocumentVatChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModelBase,
            TCashTransactionNumericalSerie,
            TCashTransactionFactory, TCashTransactionItemViewModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TDocumentViewModelBase : DocumentViewModelBase<TDocument, TDocumentItem,
            TDocumentViewModelBase, TCashTransactionNumericalSerie,
            TCashTransactionFactory, TCashTransactionItemViewModel>
        where TCashTransactionNumericalSerie : NumericalSeriesBase, new()
        where TCashTransactionFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
        where TCashTransactionItemViewModel : CashTransactionItemViewModel<TDocument, TDocumentItem, TCashTransactionFactory>, new()
    {
        public override void HandleDataChange(ParentDataChanged message)
        {
            // The base handling runs first, so the extra notification follows any updates it
            // makes.
            base.HandleDataChange(message);

            // In is given a single value here, so only a DateTax change raises the notification.
            // For example, a change to DateTax raises it, while a change to any other property
            // does not.
            if (message.Property.In("DateTax"))
                RaisePropertyChanged("IsThirdVatRateVisible");
        }
    }
}
