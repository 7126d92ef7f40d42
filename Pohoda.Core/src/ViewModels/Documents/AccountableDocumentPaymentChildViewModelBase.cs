using System;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.DataHolders;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base childview model for accountable document's payment child view models
    /// </summary>
    /// <typeparam name="TAccountableDocument">Type of accountable document</typeparam>
    /// <typeparam name="TDocumentItem">Type of document item</typeparam>
    /// <typeparam name="TParentDocumentViewModel">Type of parent view model</typeparam>
    /// <typeparam name="TNumericalSeries">Type of document numerical series</typeparam>
    /// <typeparam name="TDocumentFactory">Type of document factory</typeparam>
    /// <typeparam name="TDocumentItemViewModel">Type of document items view model</typeparam>
    public abstract class AccountableDocumentPaymentChildViewModelBase<TAccountableDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : DocumentPaymentChildViewModelBase
        <TAccountableDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TAccountableDocument : AccountableDocument<TDocumentItem>, IDocumentSymbols, new()
            where TDocumentItem : DocumentItem, new()
            where TParentDocumentViewModel : AccountableDocumentViewModelBase<TAccountableDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TNumericalSeries : NumericalSeriesBase, new()
            where TDocumentFactory : AccountableDocumentFactory<TAccountableDocument, TDocumentItem>, new()
            where TDocumentItemViewModel : DocumentItemViewModelBase<TAccountableDocument, TDocumentItem, TDocumentFactory>
    {
        /// <summary>
        /// BankAccount and CashRegister support router view model component for managing state of bank account and cash register controls
        /// </summary>
        public BankAccountAndCashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> BankAccountAndCashRegisterSupportViewModelComponent => Parent.BankAccountAndCashRegisterSupportViewModelComponent;

        /// <summary>
        /// Is payment type editable.
        /// Payment type is editable if base implementation of this property returns true and parent view model is missing or has no liquidation
        /// </summary>
        public override bool IsPaymentTypeEditable => base.IsPaymentTypeEditable && (Parent == null || !Parent.HasLiquidation);

        /// <summary>
        /// Forwards data changes to the same shared component as the header child, without
        /// awaiting.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            BankAccountAndCashRegisterSupportViewModelComponent.HandleDataChangeAsync(e, Parent.Data);
        }

        protected override void OnSessionChanged(SessionChanged message)
        {
            base.OnSessionChanged(message);

            // The property names must match the names sent in the session change messages exactly.
            // A mismatch means the list is silently never reloaded.
            if (message.Property.Equals("BankAccounts"))
            {
                BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent.LoadBankAccounts();
            }
            else if (message.Property.Equals("CashRegisters"))
            {
                BankAccountAndCashRegisterSupportViewModelComponent.CashRegisterSupportViewModelComponent.LoadCashRegisters();
            }
        }
    }
}
