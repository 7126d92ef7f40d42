using System;
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.DataHolders;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base view model for childheader view models of accountable document
    /// </summary>
    /// <typeparam name="TDocument">Type of document</typeparam>
    /// <typeparam name="TDocumentItem">Type of document items</typeparam>
    /// <typeparam name="TParentDocumentViewModel">Type of parent view model</typeparam>
    /// <typeparam name="TNumericalSeries">Type of document numerical series</typeparam>
    /// <typeparam name="TDocumentFactory">Type of document factory</typeparam>
    /// <typeparam name="TDocumentItemViewModel">Type of document item view models</typeparam>
    public class AccountableDocumentHeaderChildViewModel<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : DocumentHeaderChildViewModelBase
        <TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
            where TDocumentItem : DocumentItem, new()
            where TParentDocumentViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            where TNumericalSeries : NumericalSeriesBase, new()
            where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
            where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        /// <summary>
        /// Bank account and cash register support view model component for managing state of bank account and cash register controls
        /// </summary>
        public BankAccountAndCashRegisterSupportViewModelComponent<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> BankAccountAndCashRegisterSupportViewModelComponent => Parent.BankAccountAndCashRegisterSupportViewModelComponent;
        /// <summary>
        /// Flag indicating whether bank account field is visible.
        /// </summary>
        public override bool IsBankAccountVisible => BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent.IsBankAccountVisible;

        /// <summary>
        /// Flag indicating whether cash register field is visible.
        /// </summary>
        public override bool IsCashRegisterVisible => BankAccountAndCashRegisterSupportViewModelComponent.CashRegisterSupportViewModelComponent.IsCashRegisterVisible;
        
        /// <summary>
        /// After the base load, visibility is raised again because it is read through the shared
        /// support component, which has no notifications of its own.
        /// </summary>
        public async override Task LoadAdditionalData()
        {
            await base.LoadAdditionalData();

            await RaisePropertyChanged(() => IsBankAccountVisible);
            await RaisePropertyChanged(() => IsCashRegisterVisible);
        }

        /// <summary>
        /// An order date must not be later than the document date. Only the date parts are
        /// compared, so on the same day a later time is allowed. For example, an order on 5 March
        /// with a document date of 4 March is cleared, and the user is told why.
        /// </summary>
        public async override Task SetDateAsync(DateTime date)
        {
            await base.SetDateAsync(date);

            if (Parent.Data.DateOrder.HasValue && Parent.Data.DateOrder.Value.Date > Parent.Data.Date.Date)
            {
                Parent.Data.DateOrder = null;
                await UserInteractionService.ShowMessageAsync(SharedStrings.DocDateOrderError);
            }
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            // The component is shared with the parent and is also called from the payment child.
            // The async call is not awaited.
            BankAccountAndCashRegisterSupportViewModelComponent.HandleDataChangeAsync(e, Parent.Data);
        }

        protected override void OnSessionChanged(SessionChanged message)
        {
            base.OnSessionChanged(message);

            // Only session changes to the bank account or cash register lists reload the matching
            // list. Other session properties are left to the base class.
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
