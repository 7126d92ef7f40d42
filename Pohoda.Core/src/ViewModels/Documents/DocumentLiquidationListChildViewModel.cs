/*
 * Lists the payments (liquidations) recorded against one parent document and keeps the document's
 * paid state in step with them. LoadListAsync fetches the parent's liquidations through the
 * liquidation service, stamps each row with the parent's currency symbol and then replaces Items.
 * After that, AfterItemChanged and DeleteItem update the parent's flags and notify listeners.
 * TotalPaidAmount is recomputed from Items on each read, and each raise of it cascades through
 * OnPropertyChanged to the paid flag and the cash-transaction button. Selecting a row navigates to
 * the detail view model given as TDocumentLiquidationViewModel, passing editability and the
 * parent's currency.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions.Liquidations;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// The generic arguments tie the list to one document type, its items, its liquidation type,
    /// the parent document view model and the detail view model opened for a row.
    /// </summary>
    public abstract class DocumentLiquidationListChildViewModel<TDocument, TDocumentItem, TLiquidation, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TDocumentLiquidationViewModel> : ListChildViewModelBase<TDocumentViewModel, TDocument, TLiquidation, NavigationParentItemDetail>
      where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
      where TDocumentItem : DocumentItem, new()
      where TLiquidation : Liquidation, new()
      where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
      where TNumericalSeries : NumericalSeriesBase, new()
      where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
      where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
      where TDocumentLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
    {
        private IMvxAsyncCommand<ListItemMenuClickEventArgs> menuClicked;
        private IEntityActionMenuProvider<TLiquidation> actionMenuProvider;

        public IMvxAsyncCommand<ListItemMenuClickEventArgs> MenuClicked
        {
            get => menuClicked;
            set
            {
                if (menuClicked == value)
                    return;

                menuClicked = value;
                RaisePropertyChanged(() => MenuClicked);
            }
        }

        /// <summary>
        /// Resolved from the IoC container on first access and cached in actionMenuProvider, so
        /// later calls reuse the same provider with its grid action context.
        /// </summary>
        private IEntityActionMenuProvider<TLiquidation> ActionMenuProvider =>
            actionMenuProvider ??
            (actionMenuProvider = Mvx.IoCProvider.Resolve<IEntityActionMenuProvider<TLiquidation>>().SetEntityActionContext(
                new GridEntityActionContext()));

        /// <summary>
        /// A liquidation belongs to this list only when its InvoiceGuid equals the parent
        /// document's Guid.
        /// </summary>
        protected override bool CheckItemOwnership(TLiquidation item)
        {
            return item.InvoiceGuid == Parent.Data.Guid;
        }

        public override void SearchFilter(string keyword)
        {
        }

        public decimal TotalPaidAmount
        {
            get
            {
                var liquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();

                // Sums the effective foreign-currency amount of each liquidation as computed by
                // the service; when Items is null the result is zero, and the service is resolved
                // again on every read.
                return Items?.Sum(x => liquidationService.CalculateEffectiveAmountInForeignCurrency(x)) ?? decimal.Zero;
            }
        }

        public string TotalPaidAmountTitle
        {
            get
            {
                return $"{SharedStrings.TotalIn}{Parent.Data.CurrencySymbol}";
            }
        }

        /// <summary>
        /// Reads the parent's paid flag directly, so bindings see a new value only when
        /// TotalPaidAmount is raised and OnPropertyChanged passes it on.
        /// </summary>
        public bool IsFullyLiquidated => Parent.Data.Zaplacena;

        /// <summary>
        /// Enabled only while the document is unpaid and not in a foreign currency: the lifted
        /// negation yields null for a document that is not IForeignCurrencyDocument and false for
        /// one in foreign currency, and null != false is true while false != false is false.
        /// </summary>
        public bool CanEnableCashTransactionLiquidationBtn => !IsFullyLiquidated && !(Parent.Data as IForeignCurrencyDocument)?.IsDocumentInForeignCurrency != false;

        protected override async Task LoadListAsync(CancellationToken token)
        {
            // Without parent data there is no document Guid to query by, so the list is left
            // unchanged.
            if (Parent?.Data == null)
                return;

            var invoiceGuid = Parent.Data.Guid;
            var items = await Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>().LoadDocumentLiquidationGridDataAsync(invoiceGuid, token);
            // The overridable enrichment runs before Items is replaced, so bindings never see rows
            // without a currency symbol.
            items = LoadAdditionalItemsInfo(items);
            Items = new MvxObservableCollection<TLiquidation>(items);
            await RaisePropertyChanged(() => TotalPaidAmount);
            IsListEmpty = Items.Count == 0;

        }

        protected virtual List<TLiquidation> LoadAdditionalItemsInfo(List<TLiquidation> items)
        {
            foreach (var item in items)
            {
                item.CurrencySymbol = Parent.Data.CurrencySymbol;
            }

            return items;
        }

        /// <summary>
        /// Recomputes the parent's paid flag from storage after a liquidation was added or changed,
        /// then refreshes the parent's deletability and liquidation flags from the current Items.
        /// </summary>
        protected override async void AfterItemChanged(CancellationToken token)
        {
            if (Parent?.Data == null)
                return;

            var document = Parent.Data;
            try
            {
                document.Zaplacena = await Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocument, TLiquidation>>().IsDocumentFullyLiquidatedAsync(Parent.Data, token);
            }
            catch (OperationCanceledException)
            {
                //the current paid flag is kept when the reload is cancelled
            }

            Parent.IsDeletable = Parent.Data.IsDeletable;
            Parent.HasLiquidation = Items.Any();

            try
            {
                await RaisePropertyChanged(() => TotalPaidAmount);
                await RaisePropertyChanged(() => Items);
            }
            catch (OperationCanceledException)
            {
                //ignored this exception, because RaisePropertyChanged is async and can be cancelled
            }


            // The message carries the parent document so other views can refresh it, and it is
            // published only when something subscribes to it.
            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
            {
                Messenger.Publish(new ItemChangedMessage<TDocument>(this, DataModels.Enums.ItemActionEnum.CHANGE, Parent.Data));
            }
        }

        public override async Task DeleteItem(TLiquidation item, CancellationToken token)
        {
            if (item == null)
                return;
            // The modification alert is awaited before the row leaves the list, so the user sees
            // it while the item is still shown; afterwards the empty and liquidation flags are
            // updated and the delete is handed to SyncManager.
            await Mvx.IoCProvider.Resolve<IDocumentLiquidationViewModelService<TLiquidation>>().ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(item, isDeleting: true);

            Items.Remove(item);
            IsListEmpty = Items.Count == 0;
            //mark document as changed becouse of liquidation has been deleted
            Parent.HasLiquidation = !IsListEmpty;

            SyncManager.AsyncDeleteItem(item);
        }


        /// <summary>
        /// Always false, so a change to a liquidation is never reported as a change of its
        /// position, which fits Resort doing nothing.
        /// </summary>
        protected override bool CheckItemOrderChange(TLiquidation oldItem, TLiquidation newItem)
        {
            return false;
        }

        /// <summary>
        /// Deletion is offered only while the parent document has no PhSyncDate.
        /// </summary>
        public bool IsDeleteable => Parent.Data.PhSyncDate == null;

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            RaisePropertyChanged("TotalPaidAmountTitle");
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            // Any change to the parent's data raises IsDeleteable, because the sync date may be
            // among the changed values; the title depends only on CurrencySymbol.
            RaisePropertyChanged(() => IsDeleteable);

            if (message.Property.Equals(nameof(Parent.Data.CurrencySymbol)))
                RaisePropertyChanged(() => TotalPaidAmountTitle);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // IsFullyLiquidated and the button state read the parent's paid flag, which moves
            // together with the paid total, so they are raised along with it.
            if (args.PropertyName == nameof(TotalPaidAmount))
            {
                RaisePropertyChanged(() => IsFullyLiquidated);
                RaisePropertyChanged(() => CanEnableCashTransactionLiquidationBtn);
            }
        }

        protected override void Resort()
        {
        }

        public override List<string> GetActionList(TLiquidation item)
        {
            return new()
            {
            };
        }

        protected override async Task ItemSelectedAction(TLiquidation item)
        {
            await ShowLiquidationDetail(item);
        }

        /// <summary>
        /// A liquidation linked to a cash transaction always opens read-only; otherwise the
        /// entity's own editability check decides.
        /// </summary>
        protected virtual bool IsLiquidationEditable(TLiquidation liquidation) => liquidation.CashTransactionGuid == null && liquidation.IsLiquidationEditable();

        private async Task ShowLiquidationDetail(TLiquidation item)
        {

            // The parent's currency symbol and Guid are passed on so the detail view can compare
            // the document currency with the home currency.
            await NavigateToAsync<TDocumentLiquidationViewModel, DocumentLiquidationViewModelInitParam>(new DocumentLiquidationViewModelInitParam()
            {
                Guid = item.Guid,
                ParentGuid = Parent.Data.Guid,
                IsEditable = IsLiquidationEditable(item),
                CurrencySymbol = Parent.Data.CurrencySymbol,
                CurrencyGuid = Parent.Data.CurrencyGuid
            });
        }

        public virtual async Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(TLiquidation entity)
        {
            return await ActionMenuProvider.GetEntityActionMenuHolder(entity);
        }
    }
}
