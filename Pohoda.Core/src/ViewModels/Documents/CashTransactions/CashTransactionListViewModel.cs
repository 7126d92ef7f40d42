/*
 * Lists receipt and expense cash transactions together and sends each row to the receipt or
 * expense screen according to its TransactionType. Change messages for receipts and for expenses
 * are rewrapped as messages for the shared base type, so the base list logic updates Items for
 * both kinds. Their subscription tokens are kept here and disposed on unsubscribe. A new
 * transaction starts from one of two commands, which check company rights and then synchronization
 * before opening the matching detail screen. Action menus come from two per-kind providers that
 * are created on first use.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    [RootViewModel]
    public class CashTransactionListViewModel : DocumentListViewModelBase<
        CashTransaction<CashTransactionItem>,
        CashTransactionItem,
        CashTransactionAgendaFilterModel>
    {
        /// <summary>
        /// Tokens for the two per-kind subscriptions. A non-null token tells
        /// SubscribeItemChangedMessage that its subscription already exists.
        /// </summary>
        private MvxSubscriptionToken onExpanseMessageSubscriptionToken;
        private MvxSubscriptionToken onReceiptMessageSubscriptionToken;
        private IEntityActionMenuProvider<DataModels.Documents.ReceiptCashTransaction> receiptCashTransactionActionMenuProvider;
        private IEntityActionMenuProvider<DataModels.Documents.ExpenseCashTransaction> expenseCashTransactionActionMenuProvider;

        public override string Title => SharedStrings.CashTransactionTitle;

        /// <summary>
        /// New transactions are started through the receipt and expense add commands below instead.
        /// </summary>
        public override bool ShowFabCreateButton => false;

        /// <summary>
        /// The provider is resolved from the IoC container on first access and then cached, so
        /// SetEntityActionContext with a grid context runs once per list view model. The expense
        /// provider below works the same way.
        /// </summary>
        private IEntityActionMenuProvider<DataModels.Documents.ReceiptCashTransaction> ReceiptCashTransactionActionMenuProvider =>
            receiptCashTransactionActionMenuProvider ??= Mvx.IoCProvider
                .Resolve<IEntityActionMenuProvider<DataModels.Documents.ReceiptCashTransaction>>()
                .SetEntityActionContext(new GridEntityActionContext());

        private IEntityActionMenuProvider<DataModels.Documents.ExpenseCashTransaction> ExpenseCashTransactionActionMenuProvider =>
            expenseCashTransactionActionMenuProvider ??= Mvx.IoCProvider
                .Resolve<IEntityActionMenuProvider<DataModels.Documents.ExpenseCashTransaction>>()
                .SetEntityActionContext(new GridEntityActionContext());

        /// <summary>
        /// Each get returns a new command object. Both add commands share CanAddNewCashTransaction
        /// and differ only in the detail view model they open.
        /// </summary>
        public IMvxAsyncCommand AddReceiptCashTransactionCommand =>
            new MvxAsyncCommand(async () => { await AddReceiptCashTransaction(); });

        public IMvxAsyncCommand AddExpenseCashTransactionCommand =>
            new MvxAsyncCommand(async () => { await AddExpenseCashTransaction(); });

        private async Task AddReceiptCashTransaction()
        {
            if (!await CanAddNewCashTransaction()) return;

            // No existing transaction is opened: the detail screen receives Guid.Empty with
            // Editable set to true.
            await NavigateToAsync(typeof(ReceiptCashTransactionViewModel), new NavigationParentItemDetail
            {
                Guid = Guid.Empty,
                Editable = true
            });
        }

        private async Task AddExpenseCashTransaction()
        {
            if (!await CanAddNewCashTransaction()) return;

            await NavigateToAsync(typeof(ExpenseCashTransactionViewModel), new NavigationParentItemDetail
            {
                Guid = Guid.Empty,
                Editable = true
            });
        }

        /// <summary>
        /// Returns false when the user's company rights forbid adding a cash transaction or when
        /// synchronization is in progress. Rights are checked first, so the synchronization check
        /// is skipped when they fail. The check uses the shared CashTransaction type, so receipts
        /// and expenses pass or fail together.
        /// </summary>
        private async Task<bool> CanAddNewCashTransaction()
        {
            // The rights check runs inside the scope returned by DoWithViewModel(this), which is
            // disposed before the synchronization check.
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(this))
            {
                var userCompanyRightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();

                if (!await userCompanyRightsCheckService.CanAddNewEntity<CashTransaction<CashTransactionItem>>())
                    return false;
            }

            return !CheckIfSynchronizationInProgress("NewEntityAction");
        }

        protected override void SubscribeItemChangedMessage()
        {
            base.SubscribeItemChangedMessage();

            // The null check keeps repeated calls from adding a second handler for the same
            // message type.
            if (onExpanseMessageSubscriptionToken == null)
                onExpanseMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.ExpenseCashTransaction>>(message =>
                {
                    // The typed message is rewrapped as a message for the shared base type, with
                    // this list as the sender, so the base OnItemChangedMessage handles receipts
                    // and expenses alike.
                    OnItemChangedMessage(new ItemChangedMessage<CashTransaction<CashTransactionItem>>(this, message.Action, GetEntityForSubscribeItemChangedMessage(message.Action, message.Item.Guid)));
                });

            if (onReceiptMessageSubscriptionToken == null)
                onReceiptMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.ReceiptCashTransaction>>(message =>
                {
                    OnItemChangedMessage(new ItemChangedMessage<CashTransaction<CashTransactionItem>>(this, message.Action, GetEntityForSubscribeItemChangedMessage(message.Action, message.Item.Guid)));
                });
        }

        /// <summary>
        /// For DELETE the entity comes from the loaded Items, giving null when no row has that
        /// Guid; any other action loads it from CashTransactionService. For example, an update to a
        /// receipt with Guid G fetches G from the service, while a deletion of G returns the row
        /// already shown.
        /// </summary>
        private CashTransaction<CashTransactionItem> GetEntityForSubscribeItemChangedMessage(ItemActionEnum itemAction, Guid cashTransactionItemGuid)
        {
            switch (itemAction)
            {
                case ItemActionEnum.DELETE:
                    return Items.FirstOrDefault(x => x.Guid == cashTransactionItemGuid);
            }

            return Mvx.IoCProvider.Resolve<CashTransactionService>().GetEntity(cashTransactionItemGuid);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();

            // The ?. guards a list whose subscriptions were never created.
            onExpanseMessageSubscriptionToken?.Dispose();
            onReceiptMessageSubscriptionToken?.Dispose();
        }

        /// <summary>
        /// TransactionType picks the screen: Receipt opens the receipt view model, Issue opens the
        /// expense one, and any other value throws ArgumentOutOfRangeException. The editable flag
        /// is passed through unchanged.
        /// </summary>
        protected override async Task NavigateToDetail(CashTransaction<CashTransactionItem> cashTransaction, bool editable = true)
        {
            switch (cashTransaction.TransactionType)
            {
                case TransactionTypeEnum.Receipt:
                    await NavigateToAsync(typeof(ReceiptCashTransactionViewModel), new NavigationParentItemDetail
                    {
                        Guid = cashTransaction.Guid,
                        Editable = editable
                    });
                    break;
                case TransactionTypeEnum.Issue:
                    await NavigateToAsync(typeof(ExpenseCashTransactionViewModel), new NavigationParentItemDetail
                    {
                        Guid = cashTransaction.Guid,
                        Editable = editable
                    });
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Uses the same dispatch as NavigateToDetail and hands only the Guid to the matching
        /// per-kind provider. Any other transaction type throws.
        /// </summary>
        public override async Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(CashTransaction<CashTransactionItem> cashTransaction)
        {
            switch (cashTransaction.TransactionType)
            {
                case TransactionTypeEnum.Receipt:
                    return await ReceiptCashTransactionActionMenuProvider.GetEntityActionMenuHolder(cashTransaction.Guid);
                case TransactionTypeEnum.Issue:
                    return await ExpenseCashTransactionActionMenuProvider.GetEntityActionMenuHolder(cashTransaction.Guid);
            }

            throw new ArgumentOutOfRangeException();
        }
    }
}
